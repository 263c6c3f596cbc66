namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    /// <summary>
    /// A class that represents a trend on demand request
    /// </summary>
    public class PumpSensorTrendOnDemandRequest
    {
        /// <summary>
        /// Internal, so callers outside this assembly cannot set it.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
