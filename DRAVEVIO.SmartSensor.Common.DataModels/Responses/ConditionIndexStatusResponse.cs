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
    /// Status is an enum and reads as its zero member when unset; StatusCode and StatusCodeMessage
    /// are free text, unchecked here.
    /// </summary>
    public class ConditionIndexStatusResponse
    {
        public ConditionIndexStatus Status { get; set; }
        public string StatusCode { get; set; }
        public string StatusCodeMessage { get; set; }
    }
}
