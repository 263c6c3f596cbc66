using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    /// <summary>
    /// Maximum temperature with its timestamp, and counters per temperature band. All are nullable,
    /// so unreported fields stay distinct from zero.
    /// </summary>
    public class TemperatureStatus
    {
        public uint? MaxTemperature { get; set; }
        public uint? MaxTemperatureTimestamp { get; set; }
        public uint? TempRangeLess50 { get; set; }
        public uint? TempRange50_65 { get; set; }
        public uint? TempRangeOver65 { get; set; }
    }
}
