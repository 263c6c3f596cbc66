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
    /// Sensor details returned to the client. Nested objects and lists have no initializer, so each
    /// is null unless filled.
    /// </summary>
    public class SensorResponse
    {
        public string SensorIdentifier { get; set; }
        public int AssetTypeID { get; set; }
        public string Revision { get; set; }
        public string ManufacturingBatch { get; set; }
        public string BaseFirmwareVersion { get; set; }
        public string FirmwareVersion { get; set; }
        public bool IsCommissioned { get; set; }
        public int FirmwareID { get; set; }
        public SensorTypeResponse SensorType { get; set; }
        public IList<SensorPropertyValueResponse> Properties { get; set; }
        public SensorSubscriptionDetailsResponse Subscription { get; set; }
        public IList<AssetPropertyResponse> AssetProperties { get; set; }
        public FirmwareUpdateResponse FirmwareUpdate { get; set; }
        /// <summary>
        /// Both this and SensorType carry a ConfigurationProfiles list; nothing here merges or
        /// syncs the two.
        /// </summary>
        public IList<ConfigurationProfile> ConfigurationProfiles { get; set; }
    }
}
