namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models
{
    /// <summary>
    /// Model class for size request.
    /// </summary>
    internal class DFUSizeRequest
    {
        /// <summary>
        /// Gets or sets operation index.
        /// </summary>
        public uint OperationIndex { get; set; }

        /// <summary>
        /// Gets or sets the request size.
        /// </summary>
        public uint Size { get; set; }
    }
}
