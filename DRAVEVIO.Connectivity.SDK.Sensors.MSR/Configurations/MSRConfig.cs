namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations
{
    using Core.CommunicationTypes;
    using Core.Config;
    using Core.Model;
    using Utils;

    /// <summary>
    /// The registered name must stay equal to MSRDeviceType.ID.
    /// </summary>
    [RegisterDeviceConfig("MSRDeviceType", typeof(MSRConfig))]
    internal class MSRConfig : DeviceConfig
    {
        public const bool IsConnectionRequired = true;

        public override DeviceType DeviceType => MSRDeviceType.Instance;

        public override CommunicationType CommunicationType => CommunicationType.RestApiOverWiFi;

        public override bool IsPairingRequiredToCommunicate => true;

        /// <summary>
        /// Any non-empty string counts as an MSR device. Other object types fail the 'as' cast and
        /// are rejected.
        /// </summary>
        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            return !string.IsNullOrEmpty(discoveredDevice as string);
        }

        /// <summary>
        /// Returns null for anything IsDeviceTypeMatching rejects.
        /// </summary>
        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            return IsDeviceTypeMatching(discoveredDevice) ? MSRUtils.BuildDevice((string)discoveredDevice) : null;
        }
    }

    /// <summary>
    /// Singleton: the constructor is private and Instance is the only object.
    /// </summary>
    public class MSRDeviceType : DeviceType
    {
        public override string ID { get; } = "MSRDeviceType";

        private MSRDeviceType()
        {
        }

        public override bool HasScanData => false;

        public static readonly DeviceType Instance = new MSRDeviceType();
    }
}
