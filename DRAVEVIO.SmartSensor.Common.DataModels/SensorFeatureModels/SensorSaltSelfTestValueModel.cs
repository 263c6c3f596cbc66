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
    /// Unlike the other self-test models, the numeric fields here are not nullable, so an unset
    /// value reads as 0. Only LastExchange and NextExchange can be absent.
    /// </summary>
    public class SensorSaltSelfTestValueModel
    {
        public SALTLubricationScheduleValueModel TimeSetting { get; set; }
        /// <summary>
        /// A signed byte limits the value to the range -128 to 127.
        /// </summary>
        public SByte MinimumTemperature { get; set; }
        public SByte MaximumTemperature { get; set; }
        public UInt32 BatteryLevel { get; set; }
        public SByte Rssi { get; set; }
        public UInt32 PurgeCount { get; set; }
        public float OverallDispenseValue { get; set; }
        public float DispenseValue { get; set; }
        public string SWVersion { get; set; }
        public DateTime? LastExchange { get; set; }
        public DateTime? NextExchange { get; set; }
    }
}
