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
    /// Nothing ties the id or version to UpdateAvailable; with no update they stay 0 and null
    /// unless set.
    /// </summary>
    public class FirmwareUpdateResponse
    {
        public bool UpdateAvailable { get; set; }
        public bool UpdateEnforced { get; set; }
        public int UpdateFirmwareID { get; set; }
        public string UpdateFirmwareVersion { get; set; }
    }
}
