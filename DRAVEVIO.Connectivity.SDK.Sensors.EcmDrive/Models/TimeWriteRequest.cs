namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    /// <summary>
    /// Input of the WriteTime command: a timestamp plus a measurement period.
    /// </summary>
    public class TimeWriteRequest
    {
        /// <summary>
        /// Gets or sets the read time.
        /// </summary>
        public uint Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the measurement period.
        /// </summary>
        public int MeasurementPeriod { get; set; }
    }
}
