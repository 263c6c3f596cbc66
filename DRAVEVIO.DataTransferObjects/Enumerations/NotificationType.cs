using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Defines the type of notification to be sent.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum NotificationType
    {
        /// <summary>
        /// Default - Undefined
        /// </summary>
        Undefined,

        /// <summary>
        /// Defines a notification type of when the user is added to a user group. 
        /// </summary>
        UserAddedToGroup,

        /// <summary>
        /// Defines a notification type of for a load measurement alert. 
        /// </summary>
        LoadMeasurementAlert,

        /// <summary>
        /// Defines a notification type of for a load measurement alarm. 
        /// </summary>
        LoadMeasurementAlarm,

        /// <summary>
        /// Defines a notification type of when the organization subscription expires. 
        /// </summary>
        SubscriptionExpirationReminder,

        /// <summary>
        /// Defines a notification type of when the sensor has not taken measurements in time. 
        /// </summary>
        MeasurementTakenReminder,

        /// <summary>
        /// Defines a notification type of when the user has joined the organization.
        /// </summary>
        UserJoinedOrganizationInfo,

        /// <summary>
        /// Defines a notification type of when the user has changed their organization.
        /// </summary>
        UserOrganizationChange,

        /// <summary>
        /// Defines a notification type of when the raw data has been collected.
        /// </summary>
        RawDataCollected,

        /// <summary>
        /// Defines a notification type of when the asset nameplate data has been edited.
        /// </summary>
        AssetNameplateDataEdited,

        /// <summary>
        /// Defines a notification type of when the asset has been decommissioned. 
        /// </summary>
        AssetDecommissioned,

        /// <summary>
        /// Defines a notification type of when the asset has been commissioned. 
        /// </summary>
        AssetCommissioned,

        /// <summary>
        /// Defines a notification type of when the battery capacity is low about to discharge. 
        /// </summary>
        LowBatteryCapacity,

        /// <summary>
        /// Defines a notification type of when the load measurement notification has an error. 
        /// </summary>
        LoadMeasurementNotification,

        /// <summary>
        /// Defines a notification type of a asset is transferred to another group. 
        /// </summary>
        TransferAssetToGroup,

        /// <summary>
        /// Defines a notification type of an asset normal operation status. 
        /// </summary>
        AssetNormalOperationStatus,

        /// <summary>
        /// Defines a notification type of a sensor replacement. 
        /// </summary>
        SensorReplaced,

        /// <summary>
        /// Defines a notification type of when the organization subscription has expired.
        /// </summary>
        SubscriptionExpired,

        /// <summary>
        /// Defines a notification type of when the load measurements are completed.
        /// </summary>
        LoadMeasurementComplete,

        /// <summary>
        /// Defines a notification type of when the condition index changes
        /// </summary>
        ConditionIndexChange,

        /// <summary>
        /// Defines a notification type of when the gateway misses a measurement
        /// </summary>
        GatewayMissedMeasurement,

        /// <summary>
        /// Defines a notification type of when onDemand request has completed successfully.
        /// </summary>
        LoadMeasurementOnDemandSuccessful,

        /// <summary>
        /// Defines a notification type of when onDemand request got failed.
        /// </summary>
        LoadMeasurementOnDemandUnsuccessful
    }
}
