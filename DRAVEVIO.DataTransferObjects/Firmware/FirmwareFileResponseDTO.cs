namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// Download payload. Firmware and flashloader binaries travel as base64 strings, together with
    /// the file name and flashloader version.
    /// </summary>
    public class FirmwareFileResponseDTO : BaseDTO
    {
        /// <value> Firmware file name</value>
        public string fileName { get; set; }

        /// <value> Firmware content (.bin) base64 </value>
        public string firmwareContent { get; set; }

        /// <value> Flashloader version </value>
        public string flashloaderVersion { get; set; }

        /// <value> Flashloader content (.bin) base64 </value>
        public string flashloaderContent { get; set; }
    }
}
