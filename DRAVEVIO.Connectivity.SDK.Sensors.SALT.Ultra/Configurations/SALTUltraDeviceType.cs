using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Ultra.Configurations
{
    /// <summary>
    /// This class represents the device type associated with the SALT device.
    /// </summary>
    public class SALTUltraDeviceType : SALTDeviceType
    {
        /// <summary>
        /// The input type ID of the SALT Ultra.
        /// </summary>
        public override string ID { get; } = "SALTUltraDeviceType";

        /// <summary>
        /// Singleton instance of the SALT Ultra device type.
        /// </summary>
        public static readonly DeviceType Instance = new SALTUltraDeviceType();

        /// <summary>
        /// Singleton constructor.
        /// </summary>
        private SALTUltraDeviceType()
        { }

        /// <summary>
        /// Indicator of the SALT Ultra having scan data or not.
        /// </summary>
        public override bool HasScanData { get { return false; } }
    }
}
