namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    /// <summary>
    /// LanSupply is an alias of Lan, so the values are None 0, Lan/LanSupply 1, Gprs 2. A switch
    /// can list only one of Lan and LanSupply.
    /// </summary>
    public enum ConnectionType
    {
        None,
        Lan,
        LanSupply = Lan,
        Gprs
    }

    public class LanConfiguration
    {
        public bool AutoDHCP { get; set; } = true;
        public string IPAddress { get; set; }
        public string SubnetMask { get; set; }
        public string Gateway { get; set; }
        public string Dns1 { get; set; }
        public string Dns2 { get; set; }
    }

    public class GprsConfiguration
    {
        public bool IsDRAVEVIOSim { get; set; }
        public string APN { get; set; }
        public string PhoneNo { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class NetworkConfiguration
    {
        public ConnectionType ConnectionType { get; set; }
        /// <summary>
        /// Both sub-configurations start non-null, so callers can set fields without creating them
        /// first.
        /// </summary>
        public LanConfiguration LanConfig { get; set; } = new LanConfiguration();
        public GprsConfiguration GprsConfig { get; set; } = new GprsConfiguration();
    }
}
