using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Current time is a long in Unix milliseconds, while the last measurement time is an int in
    /// Unix seconds. Scale by 1000 before comparing them.
    /// </summary>
    public class CoMoMeasurementsRequest
    {
        /// <summary>
        /// Gets the Unix time in milliseconds.
        /// </summary>
        public long CurrentUnixTimeMillis { get; set; }

        /// <summary>
        /// Gets and Sets the Last Measurement Unix time in Seconds.
        /// </summary>
        public int LastMeasurementUnixTimeSeconds { get; set; }

        /// <summary>
        /// Gets a bit indicating if a measurement is requested on demand.
        /// </summary>
        public bool MeasurementOnDemand { get; set; }

        /// <summary>
        /// Gets a bit indicating if a selftest is required and it is a manual initiation.
        /// </summary>
        public bool IsSelfTestRequired { get; set; }

        /// <summary>
        /// Gets a bit Indicating if a new Selftest has to be performed.
        /// </summary>
        public bool IsNewSelfTest { get; set; }
    }

}
