using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class AssetSensorResponse
    {
        public string UniqueID { get; set; }
        public int AssetID { get; set; }
        public string DeviceID { get; set; }
        public string AssetName { get; set; }
        public string SerialNumber { get; set; }
        public string Description { get; set; }
        public int PlantID { get; set; }
        public string PlantName { get; set; }
        public int? AssetGroupID { get; set; }
        public AssetTypeId AssetType { get; set; }
        public SensorType SensorType { get; set; }
        public string AssetTypeName { get; set; }
        public bool IsFavorite { get; set; }
        public FirmwareUpdateResponse FirmwareUpdate { get; set; }
        public BatteryLevel BatteryLevel { get; set; }
        public AssetHealthStatus HealthStatus { get; set; }
        public DateTime LastSyncTimeStamp { get; set; }
        public DateTime LastMeasurementTimeStamp { get; set; }
        public List<AssetPropertyResponse> AssetProperties { get; set; }
        public List<AssetMeasurementResponse> Measurements { get; set; }
        public SensorDetailsResponse Sensor { get; set; }
        public string FirmwareVersion { get; set; }
        public string LocationLatitude { get; set; }
        public string LocationLongitude { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime LastUpdatedOn { get; set; }
        public int OrganizationID { get; set; }
        public string AuthenticationID { get; set; }
        public List<ConfigurationProfile> ConfigurationProfiles { get; set; }
        public int? AssetResponsibleID { get; set; }
        public string AssetResponsibleName { get; set; }
        public bool IsMonitored { get; set; }

        /// <summary>
        /// Built from SensorType and AssetType on every read and never stored, so it always
        /// reflects later changes to either field.
        /// </summary>
        public SensorTypeKey SensorTypeKey
        {
            get => SensorTypeKey.New(SensorType, AssetType);
            set
            {
                // Assigning null resets both fields to their enum defaults rather than leaving
                // them as they were.
                SensorType = value?.SensorType ?? default(SensorType);
                AssetType = value?.AssetType ?? default(AssetTypeId);
            }
        }
    }
}
