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
    /// Axis self-test flags are split by positive and negative direction, six in all, beside the
    /// CRC and RAM checks. Every flag is nullable, and null means not reported.
    /// </summary>
    public class NarrowBandAccSelfTestHealthModel
    {
        public bool? CommError { get; set; }
        public bool? DeviceNotFound { get; set; }
        public bool? VerifyCodeCRC { get; set; }
        public bool? VerifyRAM { get; set; }
        public bool? XAxisPosSTFail { get; set; }
        public bool? YAxisPosSTFail { get; set; }
        public bool? ZAxisPosSTFail { get; set; }
        public bool? XAxisNegSTFail { get; set; }
        public bool? YAxisNegSTFail { get; set; }
        public bool? ZAxisNegSTFail { get; set; }
    }
}
