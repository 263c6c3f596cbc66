namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    /// <summary>
    /// A class that represents a trend read request
    /// </summary>
    public class PumpSensorTrendRequest
    {
        /// <summary>
        /// The pump sensor time when records are gathered.
        /// </summary>
        public int Timestamp { get; set; }
        /// <summary>
        /// Internal, unlike Timestamp, so only this assembly can set it.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
