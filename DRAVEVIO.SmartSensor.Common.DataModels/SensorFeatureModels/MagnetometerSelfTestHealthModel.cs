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
    /// Adds one self-test flag per axis to the common CommError and DeviceNotFound flags. Each flag
    /// is null when not reported.
    /// </summary>
    public class MagnetometerSelfTestHealthModel
    {
        public bool? CommError { get; set; }
        public bool? DeviceNotFound { get; set; }
        public bool? XAxisSTFail { get; set; }
        public bool? YAxisSTFail { get; set; }
        public bool? ZAxisSTFail { get; set; }
    }
}
