using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class LoggingConfigurationResponse
    {
        /// <summary>
        /// Loglevel is a plain int, not an enum; FileSizeLimitBytes as int caps the limit at
        /// 2,147,483,647 bytes, about 2 GB.
        /// </summary>
        public int Loglevel { get; set; }
        public bool IsConsoleEnabled { get; set; }
        public RollingInterval RollingInterval { get; set; }
        public int FileSizeLimitBytes { get; set; }
    }
}
