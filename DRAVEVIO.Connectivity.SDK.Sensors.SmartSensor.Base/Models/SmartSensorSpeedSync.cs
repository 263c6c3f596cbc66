namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// The speed sync information of the sensor.
    /// </summary>
    public class SmartSensorSpeedSync
    {
        /// <summary>
        /// Whether to enable the speed sync.
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// THe sensor type used for the speed sync. Refer to <see cref="SpeedSyncSensorType"/>.
        /// </summary>
        public SpeedSyncSensorType SensorType { get; set; }

        /// <summary>
        /// Timestamp from the remote sensor, represents time during sync - NIST time,
        /// should only be set by the sensor.
        /// </summary>
        public int Timestamp { get; set; }

        /// <summary>
        /// The motor sensor MAC address
        /// </summary>
        public string MotorSensorMAC { get; set; }
    }
}
