namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// The request of the self test results of the sensor.
    /// </summary>
    public class SmartSensorSelfTestRequest
    {
        /// <summary>
        /// Whether to get a new self test result. If this is set
        /// to false, the latest self test result will be returned.
        /// </summary>
        public bool NewTest { get; set; }

        /// <summary>
        /// This is internal, so it is set inside the SDK and not by callers.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
