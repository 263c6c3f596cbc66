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
    /// Generic sensor self-test result. The two temperatures are plain floats, so an unset one
    /// reads 0 rather than null. The nested results and RawMicrophoneData may be null.
    /// </summary>
    public class SensorSelfTestValueModel
    {
        public InterfaceErrorModel InterfaceError { get; set; }
        public MagnetometerResultModel MagnetometerResult { get; set; }
        public AccelerometerResultModel AccelerometerResult { get; set; }
        public MicrophoneResultModel MicrophoneResult { get; set; }
        public float SI7055Temperature { get; set; }
        public float BMC150Temperature { get; set; }
        public IList<int> RawMicrophoneData { get; set; }
    }
}
