namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Configurations
{
    using Sensors.SmartSensor.Base.Configurations;

    /// <summary>
    /// A class which represents the device type of a Pump sensor.
    /// </summary>
    public class PumpSensorDeviceType : SmartSensorBaseDeviceType
    {
        /// <summary>
        /// A singleton instance
        /// </summary>
        public static readonly Core.Model.DeviceType Instance = new PumpSensorDeviceType();

        /// <summary>
        /// Gets the device type identifier
        /// </summary>
        public override string ID { get; } = "PumpSensorDeviceType";

        /// <summary>
        /// Private, so Instance is the only object; it is exposed as the base DeviceType.
        /// </summary>
        private PumpSensorDeviceType() { }
    }
}
