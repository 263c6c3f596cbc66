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
    /// One float reading per axis. AccelerometerResultModel uses one instance for positive and one
    /// for negative deflection.
    /// </summary>
    public class AccelerometerDeflectionModel
    {
        public float AxisX { get; set; }
        public float AxisY { get; set; }
        public float AxisZ { get; set; }
    }
}
