using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.ConditionIndex;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.SensorType;
using DRAVEVIO.DataTransferObjects.User;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// Base of an inheritance chain (WithHealth → Sensor → Extended). A member added here appears
    /// in every derived response.
    /// </summary>
    public class AssetResponseDTO : BaseDTO
    {
        public int assetID { get; set; }
        public string assetName { get; set; }
        public string serialNumber { get; set; }
        public string description { get; set; }
        public AssetTypeDTO assetType { get; set; }
        /// <summary>
        /// Nullable IDs stay null when absent, unlike int members, which default to 0.
        /// </summary>
        public int? sensorTypeID { get; set; }
        public int? plantID { get; set; }
        public bool isFavourite { get; set; }
        /// <summary>
        /// Non-nullable DateTime members hold DateTime.MinValue when absent from the JSON.
        /// </summary>
        public DateTime createdOn { get; set; }
        public DateTime lastUpdatedOn { get; set; }
        public DateTime? lastSyncTimeStamp { get; set; }
        public UserOrganizationResponseDTO organization { get; set; }
        public string locationLatitude { get; set; }
        public string locationLongitude { get; set; }
    }

    public class AssetWithHealthResponseDTO : AssetResponseDTO
    {
        public HealthStatusDTO healthStatus { get; set; }
    }

    public class AssetSensorResponseDTO : AssetWithHealthResponseDTO
    {
        public string uniqueID { get; set; }
        public string plantName { get; set; }
        public int? assetGroupID { get; set; }
        public FirmwareUpdateResponseDTO firmwareUpdate { get; set; }
        public IList<AssetMeasurementResponseDTO> measurements { get; set; }
        public IList<AssetPropertyValueResponseDTO> assetProperties { get; set; }
        public SensorDetailsResponseDTO sensor { get; set; }
        public IList<ConfigurationProfileDTO> configurationProfiles { get; set; }
        public int? assetResponsibleID { get; set; }
        public string assetResponsibleName { get; set; }
        public bool isMonitored { get; set; }
    }

    public class AssetExtendedResponseDTO : AssetSensorResponseDTO
    {
        public bool isGroup { get; set; }
        public IList<AssetPictureResponseDTO> assetPictures { get; set; }
        /// <summary>
        /// Starts as an empty list, so labels is non-null unless explicitly set to null. The other
        /// lists default to null.
        /// </summary>
        public IList<AssetLabelResponseDTO> labels { get; set; } = new List<AssetLabelResponseDTO>();
        public IList<ConditionIndexDTO> condition { get; set; }
    }

    public class AssetMeasurementResponseDTO : BaseDTO
    {
        public string uniqueID { get; set; }
        public HealthStatusDTO healthStatus { get; set; }
        public bool isCumulative { get; set; }
        public bool isEditable { get; set; }
        public bool isVisible { get; set; }
        public bool isHealthParameter { get; set; }
        public string measurementTypeCode { get; set; }
        public int measurementTypeID { get; set; }
        public string measurementTypeName { get; set; }
        public int measurementTypePrecision { get; set; }
        public int? measurementTypeUnitGroupID { get; set; }
        public string measurementTypeUnitGroupName { get; set; }
        public int measurementTypeSequenceNo { get; set; }
        /// <summary>
        /// The value travels as a string. measurementTypePrecision is a separate number.
        /// </summary>
        public string measurementValue { get; set; }
        public bool isCalibrationEnabled { get; set; }
        public double? measurementCalibration { get; set; }
        public DateTime? timeStamp { get; set; }
    }

    public class SensorDetailsResponseDTO : BaseDTO
    {
        public string sensorIdentifier { get; set; }
        public DateTime? commissioningDate { get; set; }
        public IList<SensorFeatureValueResponseDTO> features { get; set; }
        public string firmwareVersion { get; set; }
        public IList<SensorPropertyValueResponseDTO> properties { get; set; }
        public SensorActiveSubscriptionResponseDTO subscription { get; set; }
    }

    public class AssetSimpleResponseDTO : BaseDTO
    {
        public int assetID { get; set; }
        public string assetName { get; set; }
        public string serialNumber { get; set; }
        public string sensorIdentifier { get; set; }
    }

    public class AssetAddRequestDTO : BaseDTO
    {
        public string uniqueID { get; set; }
        public int plantID { get; set; }
        public int assetTypeID { get; set; }
        /// <summary>
        /// Entries are int?, so the list itself may contain nulls.
        /// </summary>
        public IList<int?> configurationProfileIDs { get; set; }
        public string sensorIdentifier { get; set; }
        public DateTime createdOn { get; set; }
        public int organizationID { get; set; }
        public string assetName { get; set; }
        public string serialNumber { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Serialized as "firmWareVersion", which is spelled differently from "firmwareVersion" in
        /// the edit and sensor DTOs.
        /// </summary>
        public string firmWareVersion { get; set; }
        public string locationLatitude { get; set; }
        public string locationLongitude { get; set; }
        public bool isFavourite { get; set; }
        public IList<AssetPropertyValueRequestDTO> assetProperties { get; set; }
        public int? sensorTypeID { get; set; }
        public int? assetGroupID { get; set; }
        public bool resetSensor { get; set; }
        public DateTime? resetTimestamp { get; set; }
    }

    /// <summary>
    /// Most members are nullable, but updatedOn is not, so a value is always sent.
    /// </summary>
    public class AssetEditRequestDTO : BaseDTO
    {
        public string assetName { get; set; }
        public string serialNumber { get; set; }
        public string description { get; set; }
        public int? plantID { get; set; }
        public bool? isFavourite { get; set; }
        public string firmwareVersion { get; set; }
        public string locationLatitude { get; set; }
        public string locationLongitude { get; set; }
        public IList<AssetPropertyValueRequestDTO> assetProperties { get; set; }
        public DateTime updatedOn { get; set; }
    }

    public class AssetDeleteRequestDTO : BaseDTO
    {
        public string comment { get; set; }
        public int? reasonID { get; set; }
        public bool resetSensor { get; set; }
        /// <summary>
        /// Nullable, independent of resetSensor. Nothing in this type ties the two together.
        /// </summary>
        public DateTime? resetTimestamp { get; set; }
    }

    public class AssetPictureRequestDTO : BaseDTO
    {
        /// <summary>
        /// Serialized as "uniqueId", unlike "uniqueID" in the asset DTOs.
        /// </summary>
        public string uniqueId { get; set; }
        public AssetPictureType pictureType { get; set; }
        public string fileContent { get; set; }
    }

    public class AssetPictureResponseDTO : BaseDTO
    {
        public string uniqueId { get; set; }
        /// <summary>
        /// One picture can carry several paths, each tagged with a PictureSize.
        /// </summary>
        public IList<AssetPicturePathResponseDTO> picturePath { get; set; }
        public AssetPictureType pictureType { get; set; }
        public DateTime? timestamp { get; set; }
    }

    public class AssetPicturePathResponseDTO : BaseDTO
    {
        public string path { get; set; }
        public PictureSize size { get; set; }
    }

    public class AssetToGroupRequestDTO : BaseDTO
    {
        public int? assetGroupID { get; set; }
    }

    public class AssetLabelAddRequestDTO : BaseDTO
    {
        public string labelValue { get; set; }
    }

    public class AssetLabelResponseDTO : BaseDTO
    {
        public string labelValue { get; set; }
    }

    public class AssetGroupWithCountResponseDTO : BaseDTO
    {
        public int assetGroupID { get; set; }
        public string assetGroupName { get; set; }
        public int assetCount { get; set; }
        public int assetGroupParentID { get; set; }
        public string assetGroupParentName { get; set; }
        public UserOrganizationResponseDTO organization { get; set; }
    }

    public class SparePartItemDTO : BaseDTO
    {
        public string productName { get; set; }
        public string partCode { get; set; }
    }

    public class BearingDataResponseDTO : BaseDTO
    {
    }
}
