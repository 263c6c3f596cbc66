using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    /// <summary>
    /// Pump sensor measurements request
    /// </summary>
    public class PumpSensorMeasurementsRequest
    {
        /// <summary>
        /// Current time (Unix time in milliseconds)
        /// </summary>
        public long CurrentUnixTimeMillis { get; set; }

        /// <summary>
        /// Last measurement time of the mobile device (Unix Time  in seconds)
        /// </summary>
        public int LastMeasurementUnixTimeSeconds { get; set; }

        /// <summary>
        /// If last self test reading is with a new Meter
        /// </summary>
        public bool IsNewSelfTest { get; set; }

        /// <summary>
        /// Whether to force self test and nameplate update
        /// </summary>
        public bool IsSelfTestRequired { get; set; }

        /// <summary>
        /// Whether the measurement is on demand. Note that on demand measurement can not do measurement catch up.
        /// </summary>
        public bool MeasurementOnDemand { get; set; }

        /// <summary>
        /// used if we need to restore the previous nameplate
        /// </summary>
        public PumpSensorNameplate NameplateToBeRestored { get; set; }
    }
}
