namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models
{
    /// <summary>
    /// Model class for DFU select response.
    /// </summary>
    internal class DFUSelectResponse
    {
        /// <summary>
        /// Gets or sets maximum size.
        /// </summary>
        public uint MaxSize { get; set; }

        /// <summary>
        /// Gets or sets offset.
        /// </summary>
        public uint Offset { get; set; }

        /// <summary>
        /// Gets or sets Crc.
        /// </summary>
        public uint Crc { get; set; }
    }
}
