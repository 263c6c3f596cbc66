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
    /// MeasurementValue is untyped and must be cast by readers; QualityFlag reads as 0 when unset.
    /// </summary>
    public class MeasurementValueResponse
    {
        public object MeasurementValue { get; set; }
        public DateTime? MeasurementCreated { get; set; }
        public double? MeasurementCalibration { get; set; }
        public int QualityFlag { get; set; }
    }
}
