namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines a smart sensor measurements request.
    /// </summary>
    public class SmartSensorMeasurementsRequest
    {
        /// <summary>
        /// Gets or sets the current unix time in milliseconds.
        /// </summary>
        public long CurrentUnixTimeMillis { get; set; }

        /// <summary>
        /// Gets or sets the last measurement's unix time in seconds.
        /// </summary>
        public int LastMeasurementUnixTimeSeconds { get; set; }

        /// <summary>
        /// Gets or sets whether self test is new.
        /// </summary>
        public bool IsNewSelfTest { get; set; }

        /// <summary>
        /// Gets or sets whether self test is required.
        /// </summary>
        public bool IsSelfTestRequired { get; set; }

        /// <summary>
        /// Gets or sets whether measurement is on demand.
        /// </summary>
        public bool MeasurementOnDemand { get; set; }

        /// <summary>
        /// Gets or sets the nameplate to be restored.
        /// </summary>
        public SmartSensorNameplate NameplateToBeRestored { get; set; }

        /// <summary>
        /// Gets or sets the SpeedMagRMS to be written to the sensor.
        /// </summary>
        public SmartSensorSpeedMagRMS SpeedMagRMSToBeWritten { get; set; }
    }
}
