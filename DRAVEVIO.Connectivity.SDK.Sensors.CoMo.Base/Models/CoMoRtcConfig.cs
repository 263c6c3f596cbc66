namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Represents result for reading real time clock
    /// </summary>
    internal class ComoRtcConfig
    {
        /// <summary>
        /// Gets or Sets the epoch time in seconds.
        /// </summary>
        public uint EpochTime { get; set; }
        /// <summary>
        /// Gets or Sets the to microseconds.
        /// </summary>
        public uint MicroSeconds { get; set; }
        /// <summary>
        /// Gets or Sets the status flags.
        /// </summary>
        public uint Status { get; set; }
    }
}
