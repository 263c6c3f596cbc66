using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// TimeStamp is non-nullable and reads as DateTime.MinValue when unset; FeatureValue is untyped
    /// and must be cast by readers.
    /// </summary>
    public class SensorFeatureValueResponse
    {
        public string FeatureKey { get; set; }
        public object FeatureValue { get; set; }
        public DateTime TimeStamp { get; set; }
        public bool IsVisible { get; set; }
        public string FeatureName { get; set; }
        public int FeatureKeySequenceNo { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string SensorIdentifier { get; set; }
    }
}
