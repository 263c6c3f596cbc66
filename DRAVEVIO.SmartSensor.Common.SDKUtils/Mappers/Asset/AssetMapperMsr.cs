/*
 * Converts an MSR SDK asset response into the common AssetExtendedResponse in a single object
 * initializer. Scalar fields are copied, numeric ids are cast to the common enums, and nested
 * lists (asset properties, configuration profiles, sensor features and sensor properties) are
 * projected into common types. Sensor details, hardware revision and subscription are rebuilt as
 * nested response objects. The mapper holds no state, and nothing is cached between calls.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Asset
{
    using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;

    using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

    using System.Linq;

    /// <summary>
    /// Declares no fields, so one instance can be reused for any number of Map calls.
    /// </summary>
    public class AssetMapperMsr
    {
        /// <summary>
        /// Dereferences asset, asset.AssetType, asset.Sensor and asset.Organization without null
        /// checks, so a null in any of them throws NullReferenceException. The four source lists
        /// use ?., so a null list comes back as null, not as an empty list. Hardware and
        /// Subscription become null when their source is null. SubscriptionLevel is always created,
        /// and its Description, Id and Name stay null when the source level is null.
        /// </summary>
        public AssetExtendedResponse Map(MSRAssetResponse asset)
        {
            // The enum casts do not check that the number names a defined member; an undefined
            // AssetTypeID such as 999 is kept as that number. DeviceID and Sensor.SensorIdentifier
            // both take asset.SensorIdentifier, and FirmwareVersion is copied to the top level and
            // to Sensor. Every configuration profile gets the asset's type id and name rather than
            // a value of its own. Property values go through ?.ToString(), so a null value stays
            // null instead of becoming text.
            AssetExtendedResponse response = new AssetExtendedResponse
            {
                AssetID = asset.AssetID,
                AssetName = asset.AssetName,
                AssetType = (DataModels.Enums.AssetTypeId)asset.AssetType.AssetTypeID,
                CreatedOn = asset.CreatedOn,
                Description = asset.Description,
                FirmwareVersion = asset.Sensor.FirmwareVersion,
                OrganizationID = asset.Organization.OrganizationID,
                PlantID = asset.PlantID,
                DeviceID = asset.SensorIdentifier,
                SensorType = (DataModels.Enums.SensorType)asset.SensorTypeId,
                SerialNumber = asset.SerialNumber,
                UniqueID = asset.UniqueID,
                AssetResponsibleID = asset.AssetResponsibleID,
                AssetResponsibleName = asset.AssetResponsibleName,
                AssetGroupID = asset.AssetGroupID,
                AssetTypeName = asset.AssetType.AssetTypeName,
                IsMonitored = asset.IsMonitored,
                IsFavorite = asset.IsFavorite,
                IsGroup = asset.IsGroup,
                LocationLatitude = asset.LocationLatitude,
                LocationLongitude = asset.LocationLongitude,
                PlantName = asset.PlantName,
                LastUpdatedOn = asset.LastUpdatedOn,
                LastSyncTimeStamp = asset.LastSyncTimeStamp,

                AssetProperties = asset.AssetProperties?.Select(
                    p => new AssetPropertyResponse()
                    {
                        AssetPropertyType = p.AssetPropertyType,
                        AssetPropertyValue = p.AssetPropertyValue?.ToString()
                    }).ToList(),

                ConfigurationProfiles = asset.ConfigurationProfiles?.Select(
                    p => new ConfigurationProfile()
                    {
                        AssetTypeId = (DataModels.Enums.AssetTypeId)asset.AssetType.AssetTypeID,
                        AssetTypeName = asset.AssetType.AssetTypeName,
                        ConfigurationProfileId = p.ConfigurationProfileID,
                        ConfigurationProfileName = p.ConfigurationProfileName,
                        IsVisible = p.IsVisible,
                        MinimumFirmwareVersion = p.MinimumFirmwareVersion,
                    }).ToList(),

                Sensor = new SensorDetailsResponse()
                {
                    SensorIdentifier = asset.SensorIdentifier,
                    FirmwareVersion = asset.Sensor.FirmwareVersion,
                    CommissioningDate = asset.Sensor.CommissioningDate,
                    Hardware = asset.Sensor.Hardware == null ? null : new HardwareRevisionResponse()
                    {
                        HardwareRevisionID = asset.Sensor.Hardware.HardwareRevisionID,
                        HardwareRevisionName = asset.Sensor.Hardware.HardwareRevisionName,
                    },
                    Subscription = asset.Sensor.Subscription == null ? null : new SensorSubscriptionDetailsResponse()
                    {
                        EndDate = asset.Sensor.Subscription.EndDate,
                        HasAvailableSubscriptions = asset.Sensor.Subscription.HasAvailableSubscriptions,
                        IsBasicSubscription = asset.Sensor.Subscription.IsBasicSubscription,
                        IsTrialSubscription = asset.Sensor.Subscription.IsTrialSubscription,
                        StartDate = asset.Sensor.Subscription.StartDate,
                        SubscriptionLevel = new SubscriptionLevel
                        {
                            Description = asset.Sensor.Subscription.SubscriptionLevel?.Description,
                            Id = asset.Sensor.Subscription.SubscriptionLevel?.Id,
                            Name = asset.Sensor.Subscription.SubscriptionLevel?.Name
                        }
                    },
                    Features = asset.Sensor.Features?.Select(
                        p => new DataModels.Requests.SensorFeatureValueRequest()
                        {
                            FeatureKey = p.FeatureKey,
                            FeatureKeySequenceNo = p.FeatureKeySequenceNo,
                            FeatureName = p.FeatureName,
                            FeatureValue = p.FeatureValue,
                            IsVisible = p.IsVisible,
                            TimeStamp = p.TimeStamp,
                        }).ToList(),
                    Properties = asset.Sensor.Properties?.Select(
                        p => new SensorPropertyValueResponse()
                        {
                            PropertyKey = p.PropertyKey,
                            PropertyDataType = p.PropertyDataType,
                            PropertyIsVisible = p.PropertyIsVisible,
                            PropertyKeySequenceNo = p.PropertyKeySequenceNo,
                            PropertyName = p.PropertyName,
                            PropertyValue = p.PropertyValue?.ToString(),
                        }).ToList()
                }
            };

            // ToList has already run each projection, so the response holds filled lists that are
            // new List instances, not lazy queries over the source.
            return response;
        }
    }
}
