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
    /// Unlike the self-test health models, these flags are non-nullable bool, so a missing value
    /// reads as false rather than unknown.
    /// </summary>
    public class InterfaceErrorModel
    {
        public bool MIC { get; set; }
        public bool SI7055_TEMP { get; set; }
        public bool BMC_TEMP { get; set; }
        public bool ACC { get; set; }
        public bool MAG { get; set; }
    }
}
