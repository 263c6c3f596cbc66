using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class CoMoBatteryMatrixConfigValueModel
    {
        /// <summary>
        /// BatteryMonitoringList has no initializer and is null until assigned. Each entry pairs an
        /// operation with an average current and a duration.
        /// </summary>
        public List<CoMoBatteryMatrixEntryValueModel> BatteryMonitoringList { get; set; }
        public float BatteryInitalChargeAh { get; set; }
        public float BatteryLeakageAt25DegAh { get; set; }
    }
}
