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
    /// Firmware and flashloader content travel as strings with their file name and version; the
    /// text encoding is set by whoever fills them.
    /// </summary>
    public class FirmwareFileResponse
    {
        public string FileName { get; set; }
        public string FirmwareContent { get; set; }
        public string FlashloaderVersion { get; set; }
        public string FlashloaderContent { get; set; }
        public int FirmwareId { get; set; }
    }
}
