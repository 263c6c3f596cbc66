namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    public class MSRNetworkConfigurationRequest
    {
        /// <summary>
        /// Lan and Gprs are both created with every new object, whichever ConnectionType is set.
        /// </summary>
        public MSRConnectionType ConnectionType { get; set; }

        public MSRLanConfiguration Lan { get; set; } = new MSRLanConfiguration();

        public MSRGprsConfiguration Gprs { get; set; } = new MSRGprsConfiguration();
    }

    public class MSRLanConfiguration
    {
        public string Address { get; set; }

        public string Network { get; set; }

        public string Gateway { get; set; }

        public bool StaticDhcp { get; set; }

        public string Dns1 { get; set; }

        public string Dns2 { get; set; }
    }

    public class MSRGprsConfiguration
    {
        public string Apn { get; set; }

        public string PhoneNo { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
