namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines a smart sensor trend data request.
    /// </summary>
    public class SmartSensorTrendRequest
    {
        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        public int Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the nameplate.
        /// </summary>
        public SmartSensorNameplate Nameplate { get; set; }

        /// <summary>
        /// Internal, so only code in this assembly sets the firmware version. Callers outside it
        /// provide only the timestamp and nameplate.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
