namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models
{
    /// <summary>
    /// Model class for firmware update request.
    /// </summary>
    internal class DFUFirmwareUpdateRequest
    {
        /// <summary>
        /// Gets or sets the init file contents.
        /// </summary>
        public byte[] InitFileContent { get; set; }

        /// <summary>
        /// Gets or sets the Firmware update file contents.
        /// </summary>
        public byte[] FirmwareFileContent { get; set; }
    }
}
