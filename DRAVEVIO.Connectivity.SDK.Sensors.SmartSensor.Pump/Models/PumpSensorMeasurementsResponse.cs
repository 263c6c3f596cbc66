using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    /// <summary>
    /// Pump sensor measurement response
    ///</summary>
    public class PumpSensorMeasurementsResponse
    {
        /// <summary>
        /// Firmware version
        ///</summary>
        public string FirmwareVersion { get; internal set; }

        /// <summary>
        /// Battery voltage <para></para>
        ///  <value> 2.7 - 3.6 </value>
        /// </summary>
        public float BatteryVoltage { get; internal set; }

        /// <summary>
        /// Nameplate
        ///</summary>
        public PumpSensorNameplate Nameplate { get; internal set; }

        /// <summary>
        /// Cumulative
        ///</summary>
        public PumpSensorCumulative Cumulative { get; internal set; }

        /// <summary>
        /// Measurement trend
        ///</summary>
        public IEnumerable<PumpSensorTrend> Trends { get; internal set; }
    }
}
