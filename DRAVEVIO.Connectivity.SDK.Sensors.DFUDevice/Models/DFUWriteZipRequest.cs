namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models
{
    /// <summary>
    /// Model for DFU write request.
    /// </summary>
    public class DFUWriteZipRequest
    {
        /// <summary>
        /// Gets or sets the firmware update type.
        /// </summary>
        public DFUFirmwareUpdateType UpdateType { get; set; }

        /// <summary>
        /// Gets or sets write data.
        /// </summary>
        public byte[] ZipFileContent { get; set; }

        /// <summary>
        /// Gets or sets whether or not to resume the last write.
        /// </summary>
        public bool Resume { get; set; } = false;
    }
}
