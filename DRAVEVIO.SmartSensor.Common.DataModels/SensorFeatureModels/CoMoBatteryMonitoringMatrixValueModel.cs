using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class CoMoBatteryMonitoringMatrixValueModel
    {
        /// <summary>
        /// Wraps the matrix config together with running totals. The config reference is null until
        /// assigned, and SystemOnTimeMilliseconds is ulong like the entry TimeMs.
        /// </summary>
        public CoMoBatteryMatrixConfigValueModel BatteryMatrixConfig { get; set; }
        public ulong SystemOnTimeMilliseconds { get; set; }
        public float ConsumedBatteryChargeAh { get; set; }
        public float MovingAverageConsumptionAh { get; set; }
        public int RemainingBatteryLifetime { get; set; }
    }
}
