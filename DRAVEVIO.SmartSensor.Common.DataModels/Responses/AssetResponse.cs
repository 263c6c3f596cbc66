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
    /// Same fields as AssetWithHealthResponse minus HealthStatus. The two are separate classes, so
    /// changing a shared field means editing both.
    /// </summary>
    public class AssetResponse
    {
        public int AssetID { get; set; }
        public string AssetName { get; set; }
        public string SerialNumber { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Non-nullable here, unlike the nullable PlantID in EditAssetRequest.
        /// </summary>
        public int PlantID { get; set; }
        public AssetTypeId AssetType { get; set; }
        public SensorType SensorType { get; set; }
        public string AssetTypeName { get; set; }
        public bool IsFavorite { get; set; }
        public DateTime LastSyncTimeStamp { get; set; }
        public string LocationLatitude { get; set; }
        public string LocationLongitude { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime LastUpdatedOn { get; set; }
        public int OrganizationID { get; set; }
    }
}
