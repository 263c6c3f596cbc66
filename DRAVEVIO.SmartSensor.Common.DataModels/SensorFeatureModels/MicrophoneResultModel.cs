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
    /// Unlike DigitalMicSelfTestModel, these fields are non-nullable and Max and Min are int, so
    /// absent values read as zero. Snrs is null until set.
    /// </summary>
    public class MicrophoneResultModel
    {
        public float Rms { get; set; }
        public float Mean { get; set; }
        public int Max { get; set; }
        public int Min { get; set; }
        public IList<float> Snrs { get; set; }
    }
}
