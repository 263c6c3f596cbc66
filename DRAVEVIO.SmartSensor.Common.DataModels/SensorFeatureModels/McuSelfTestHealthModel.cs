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
    /// All four flags are nullable, and null means not reported. That stays distinct from an
    /// explicit false.
    /// </summary>
    public class McuSelfTestHealthModel
    {
        public bool? CommError { get; set; }
        public bool? DeviceNotFound { get; set; }
        public bool? VerifyCodeCRCFailed { get; set; }
        public bool? VerifyRAMFailed { get; set; }
    }
}
