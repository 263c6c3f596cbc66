using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class AddAssetRequest
    {
        public string UniqueID { get; set; }
        public int PlantID { get; set; }
        /// <summary>
        /// AssetTypeID and SensorTypeID use different numbering: Pump is 2 in both, but Ambient is
        /// 7 in one and 4 in the other.
        /// </summary>
        public AssetTypeId AssetTypeID { get; set; }
        public IList<int> ConfigurationProfileIDs { get; set; }
        public string SensorIdentifier { get; set; }
        public DateTime CreatedOn { get; set; }
        public int OrganizationID { get; set; }
        public string AssetName { get; set; }
        public string SerialNumber { get; set; }
        public string Description { get; set; }
        public string FirmWareVersion { get; set; }
        public string LocationLatitude { get; set; }
        public string LocationLongitude { get; set; }
        public bool IsFavourite { get; set; }
        public IList<AssetPropertyValueRequest> AssetProperties { get; set; }
        public SensorType SensorTypeID { get; set; }
        public int? AssetGroupID { get; set; }
        public bool ResetSensor { get; set; }
        public DateTime? ResetTimestamp { get; set; }
    }
}
