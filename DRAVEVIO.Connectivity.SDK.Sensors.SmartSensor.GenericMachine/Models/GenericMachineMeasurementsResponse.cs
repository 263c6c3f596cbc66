using System;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models
{
    /// <summary>
    /// Response object after reading the measurements.
    /// </summary>
    public class GenericMachineMeasurementsResponse
    {
        /// <summary>
        /// Firmware version of the device
        /// </summary>
        public string FirmwareVersion { get; internal set; }

        /// <summary>
        /// Battery voltage (in volts)
        /// </summary>
        public float BatteryVoltage { get; internal set; }

        /// <summary>
        /// Contains data relative to runtime statistics about the machine
        /// </summary>
        public GenericMachineCumulative Cumulative { get; internal set; }

        /// <summary>
        /// Array of measurements (trends)
        /// </summary>
        public IEnumerable<GenericMachineTrend> Trends { get; internal set; }
    }
}
