namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines a smart sensor motor config.
    /// </summary>
    public class SmartSensorMotorConfig
    {
        /// <summary>
        /// Gets or sets the current.
        /// </summary>
        public float Current { get; set; }

        /// <summary>
        /// Gets or sets the line frequency.
        /// </summary>
        public float LineFrequency { get; set; }

        /// <summary>
        /// Gets or sets the power.
        /// </summary>
        public float Power { get; set; }

        /// <summary>
        /// Gets or sets the power factor.
        /// </summary>
        public float PowerFactor { get; set; }

        /// <summary>
        /// Gets or sets the speed.
        /// </summary>
        public float Speed { get; set; }

        /// <summary>
        /// Gets or sets the voltage.
        /// </summary>
        public float Voltage { get; set; }
    }
}
