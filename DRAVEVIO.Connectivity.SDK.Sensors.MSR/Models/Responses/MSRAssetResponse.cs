namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Returned by AddNewAsset. None of the nested objects or lists has an initializer, so each is
    /// null unless it is set.
    /// </summary>
    public class MSRAssetResponse
    {
        public int AssetID { get; set; }
        public string AssetName { get; set; }
        public MSRAssetType AssetType { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Description { get; set; }
        public MSRSensor Sensor { get; set; }
        public MSROrganization Organization { get; set; }
        public int PlantID { get; set; }
        public string PlantName { get; set; }
        public string SensorIdentifier { get; set; }
        public int SensorTypeId { get; set; }
        public string SerialNumber { get; set; }
        public string UniqueID { get; set; }
        /// <summary>
        /// Nullable, unlike the int fields of MSRAssetRequest, so an absent responsible person or
        /// group can be told apart from 0.
        /// </summary>
        public int? AssetResponsibleID { get; set; }
        public string AssetResponsibleName { get; set; }
        public int? AssetGroupID { get; set; }
        public bool IsMonitored { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsGroup { get; set; }
        public string LocationLatitude { get; set; }
        public string LocationLongitude { get; set; }
        /// <summary>
        /// Not nullable, so an unset value stays default(DateTime) rather than null.
        /// </summary>
        public DateTime LastUpdatedOn { get; set; }
        public DateTime LastSyncTimeStamp { get; set; }
        /// <summary>
        /// Null unless set. Check for null before iterating.
        /// </summary>
        public List<MSRAssetProperty> AssetProperties { get; set; }
        public List<MSRConfigurationProfile> ConfigurationProfiles { get; set; }
    }

    public class MSRAssetType
    {
        public int AssetTypeID { get; set; }
        public string AssetTypeName { get; set; }
    }

    public class MSROrganization
    {
        public int OrganizationID { get; set; }
    }

    public class MSRAssetProperty
    {
        public string AssetPropertyType { get; set; }
        /// <summary>
        /// Typed object because the value's type varies by AssetPropertyType. Inspect its runtime
        /// type before use.
        /// </summary>
        public object AssetPropertyValue { get; set; }
    }

    public class MSRConfigurationProfile
    {
        public int ConfigurationProfileID { get; set; }
        public string ConfigurationProfileName { get; set; }
        public bool IsVisible { get; set; }
        public string MinimumFirmwareVersion { get; set; }
    }

    public class MSRSensor
    {
        public string FirmwareVersion { get; set; }
        /// <summary>
        /// Nullable so a sensor without a commissioning date can be represented.
        /// </summary>
        public DateTime? CommissioningDate { get; set; }
        public MSRHardware Hardware { get; set; }
        public MSRSubscription Subscription { get; set; }
        public List<MSRSensorFeature> Features { get; set; }
        public List<MSRSensorProperty> Properties { get; set; }
    }

    public class MSRHardware
    {
        public int HardwareRevisionID { get; set; }
        public string HardwareRevisionName { get; set; }
    }

    public class MSRSubscription
    {
        /// <summary>
        /// Either date may be null, so the subscription period can be open-ended.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool HasAvailableSubscriptions { get; set; }
        public bool IsBasicSubscription { get; set; }
        public bool IsTrialSubscription { get; set; }
        public MSRSubscriptionLevel SubscriptionLevel { get; set; }
    }

    public class MSRSubscriptionLevel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class MSRSensorFeature
    {
        public string FeatureKey { get; set; }
        public int FeatureKeySequenceNo { get; set; }
        public string FeatureName { get; set; }
        /// <summary>
        /// Typed object because the type of a feature's value varies from feature to feature.
        /// </summary>
        public object FeatureValue { get; set; }
        public bool IsVisible { get; set; }
        public DateTime TimeStamp { get; set; }
    }

    public class MSRSensorProperty
    {
        public string PropertyKey { get; set; }
        public string PropertyDataType { get; set; }
        public bool PropertyIsVisible { get; set; }
        public int PropertyKeySequenceNo { get; set; }
        public string PropertyName { get; set; }
        public object PropertyValue { get; set; }
    }
}
