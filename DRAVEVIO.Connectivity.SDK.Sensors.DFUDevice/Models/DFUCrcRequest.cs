namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models
{
    /// <summary>
    /// Model class for Crc request.
    /// </summary>
    internal class DFUCrcRequest
    {
        /// <summary>
        /// Gets or sets model bytes Crc value.
        /// </summary>
        public uint Crc { get; set; }

        /// <summary>
        /// Gets or sets model bytes offset value.
        /// </summary>
        public uint Offset { get; set; }
    }
}
