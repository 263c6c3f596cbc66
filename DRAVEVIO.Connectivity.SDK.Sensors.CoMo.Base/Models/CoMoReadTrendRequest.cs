namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Input for a trend read. The timestamp is an int in Unix seconds, like
    /// LastMeasurementUnixTimeSeconds.
    /// </summary>
    public class CoMoReadTrendRequest
    {
        /// <summary>
        /// The sensor reading of Last Measurement's unix timestamp. 
        /// Sensor will request for those measurements that happen after this time
        /// </summary>
        public int LastMeasurementTimestamp { get; set; }

        /// <summary>
        /// The sensor firmware version string (ex. 1.1.0). 
        /// Used to determine which firmware we are connected to.
        /// </summary>
        public string FirmwareVersion { get; set; }
    }
}
