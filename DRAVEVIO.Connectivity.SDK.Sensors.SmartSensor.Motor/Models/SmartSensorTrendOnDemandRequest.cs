namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines a smart sensor trend on-demand request.
    /// </summary>
    public class SmartSensorTrendOnDemandRequest
    {
        /// <summary>
        /// Gets or sets the nameplate.
        /// </summary>
        public SmartSensorNameplate Nameplate { get; set; }

        /// <summary>
        /// Internal, so only code in this assembly can supply the firmware version for this
        /// request.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
