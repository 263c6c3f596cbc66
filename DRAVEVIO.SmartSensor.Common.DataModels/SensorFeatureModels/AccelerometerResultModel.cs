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
    /// Keeps positive and negative deflection separately. Either reference stays null until set, so
    /// check it before reading the axes.
    /// </summary>
    public class AccelerometerResultModel
    {
        public AccelerometerDeflectionModel PositiveDeflection { get; set; }
        public AccelerometerDeflectionModel NegativeDeflection { get; set; }
    }
}
