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
    /// Chip self-test: health flags plus version fields. Each single-byte field is nullable;
    /// SerialNumber and SwBuildNumber stay raw byte arrays and may be null.
    /// </summary>
    public class WhChipSelfTestModel
    {
        public WhChipSelfTestHealthModel Health { get; set; }
        public byte? ApiVersion { get; set; }
        public byte[] SerialNumber { get; set; }
        public byte? HwModel { get; set; }
        public byte? HwRevision { get; set; }
        public byte? SwMajorRevision { get; set; }
        public byte? SwMinorRevision { get; set; }
        public byte? SwPatchNumber { get; set; }
        public byte[] SwBuildNumber { get; set; }
    }
}
