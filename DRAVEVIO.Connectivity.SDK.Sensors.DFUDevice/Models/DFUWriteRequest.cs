namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models
{
    /// <summary>
    /// Model for DFU write request.
    /// </summary>
    internal class DFUWriteRequest
    {
        /// <summary>
        /// Gets or sets operation index.
        /// </summary>
        public byte OperationIndex { get; set; }

        /// <summary>
        /// Gets or sets write data.
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Gets or sets whether or not to resume the last write.
        /// </summary>
        public bool Resume { get; set; } = false;
    }
}
