using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines a smart sensor measurements response.
    /// </summary>
    public class SmartSensorMeasurementsResponse
    {
        /// <summary>
        /// Gets or sets the FirmwareVersion.
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Gets the battery voltage.
        /// </summary>
        public float BatteryVoltage { get; internal set; }

        /// <summary>
        /// Gets the nameplate.
        /// </summary>
        public SmartSensorNameplate Nameplate { get; internal set; }

        /// <summary>
        /// Gets or sets the cumulative.
        /// </summary>
        public SmartSensorCumulative Cumulative { get; set; }

        /// <summary>
        /// Gets or sets the trend data.
        /// </summary>
        public IEnumerable<SmartSensorTrend> Trends { get; set; }
    }
}
