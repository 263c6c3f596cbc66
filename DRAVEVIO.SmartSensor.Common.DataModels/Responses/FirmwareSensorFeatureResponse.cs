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
    /// Keyed by the string FeatureTypeKey; the data type and sequence number are carried as given,
    /// with no validation in this type.
    /// </summary>
    public class FirmwareSensorFeatureResponse
    {
        public string FeatureTypeKey { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsVisible { get; set; }
        public string FeatureTypeName { get; set; }
        public string FeatureDataType { get; set; }
        public int FeatureKeySequenceNo { get; set; }
        public int FirmwareID { get; set; }
    }
}
