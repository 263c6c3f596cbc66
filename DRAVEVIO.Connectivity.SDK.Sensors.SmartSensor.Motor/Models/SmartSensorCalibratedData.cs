namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines a smart sensor calibrated data.
    /// </summary>
    public class SmartSensorCalibratedData
    {
        /// <summary>
        /// Gets or sets the measured current.
        /// </summary>
        public float MeasuredCurrent { get; set; }

        /// <summary>
        /// Gets or sets the calibrated current.
        /// </summary>
        public float CalibratedCurrent { get; set; }

        /// <summary>
        /// Gets or sets the calibrated speed.
        /// </summary>
        public float CalibratedSpeed { get; set; }

        /// <summary>
        /// Gets or sets slip.
        /// </summary>
        public float Slip { get; set; }
    }
}
