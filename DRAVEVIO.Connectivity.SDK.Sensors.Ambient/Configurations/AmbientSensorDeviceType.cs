using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations
{
    /// <summary>
    /// Implementation of Ambient Sensor Device
    /// </summary>
    public class AmbientSensorDeviceType : DeviceType
    {
        /// <summary>
        /// Identifies this device type; changing the string changes how the type is identified.
        /// </summary>
        public override string ID { get; } = "AmbientSensorDeviceType";
        /// <summary>
        /// Private constructor to avoid external constructors
        /// </summary>
        private AmbientSensorDeviceType() { }
        /// <summary>
        /// Gets default instance of the class.
        /// </summary>
        public static readonly DeviceType Instance = new AmbientSensorDeviceType();
        /// <summary>
        /// Ambient sensors report no scan data.
        /// </summary>
        public override bool HasScanData => false;
    }
}
