namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines a smart sensor speed mag RMS.
    /// </summary>
    public class SmartSensorSpeedMagRMS
    {
        /// <summary>
        /// Gets or sets the speed mag RMS slope.
        /// </summary>
        public float SpeedMagRMSSlope { get; set; }

        /// <summary>
        /// Gets or sets the speed mag RMS offset.
        /// </summary>
        public float SpeedMagRMSOffset { get; set; }
    }
}
