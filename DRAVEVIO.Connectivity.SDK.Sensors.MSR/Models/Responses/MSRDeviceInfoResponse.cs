namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses
{
    /// <summary>
    /// Read by GetDeviceInfo, and by ReadFirmware, which keeps only FirmwareVersion.
    /// </summary>
    public class MSRDeviceInfoResponse
    {
        public string SerialNumber { get; set; }

        public string FirmwareVersion { get; set; }

        public bool IsCommissioned { get; set; }

        public bool IsApiKeySet { get; set; }

        public MSRConnectionStatus ConnectionStatus { get; set; }
    }
}
