using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Configurations
{
    /// <summary>
    /// Defines a smart sensor device type.
    /// </summary>
    public class SmartSensorDeviceType : SmartSensorBaseDeviceType
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public override string ID { get; } = nameof(SmartSensorDeviceType);

        /// <summary>
        /// The constructor is private, so Instance is the only object of this type and device types
        /// can be compared by reference.
        /// </summary>
        private SmartSensorDeviceType() { }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static readonly DeviceType Instance = new SmartSensorDeviceType();
    }
}
