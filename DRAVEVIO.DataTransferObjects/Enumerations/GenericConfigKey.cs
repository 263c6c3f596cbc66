using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining valid generic config keys.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GenericConfigKey
    {
        /// <summary>
        /// The undefined
        /// </summary>
        Undefined,

        /// <summary>
        /// The advanced analytics calculation base URL
        /// </summary>
        AdvancedAnalyticsCalculationBaseURL,

        /// <summary>
        /// The API URL
        /// </summary>
        ApiURL,

        /// <summary>
        /// The application URL
        /// </summary>
        AppURL,

        /// <summary>
        /// The application version
        /// </summary>
        AppVersion,

        /// <summary>
        /// The asset identifier
        /// </summary>
        AssetID,

        /// <summary>
        /// The asset type identifier
        /// </summary>
        AssetTypeID,

        /// <summary>
        /// The client identifier
        /// </summary>
        ClientID,

        /// <summary>
        /// The client scope
        /// </summary>
        ClientScope,

        /// <summary>
        /// The client secret
        /// </summary>
        ClientSecret,

        /// <summary>
        /// The contract number
        /// </summary>
        ContractNumber,

        /// <summary>
        /// The delay start in hours
        /// </summary>
        DelayStartInHours,

        /// <summary>
        /// The delay start in minutes
        /// </summary>
        DelayStartInMinutes,

        /// <summary>
        /// The delay start in seconds
        /// </summary>
        DelayStartInSeconds,

        /// <summary>
        /// The email address
        /// </summary>
        EmailAddress,

        /// <summary>
        /// The email subject
        /// </summary>
        EmailSubject,

        /// <summary>
        /// The email template
        /// </summary>
        EmailTemplate,

        /// <summary>
        /// The enable locking
        /// </summary>
        EnableLocking,

        /// <summary>
        /// The enable logging
        /// </summary>
        EnableLogging,

        /// <summary>
        /// The end day
        /// </summary>
        EndDay,

        /// <summary>
        /// The end time
        /// </summary>
        EndTime,

        /// <summary>
        /// The event dismissal period
        /// </summary>
        EventDismissalPeriod,

        /// <summary>
        /// The external order identifier
        /// </summary>
        ExternalOrderID,

        /// <summary>
        /// The generic worker name
        /// </summary>
        GenericWorkerName,

        /// <summary>
        /// The get report function URL
        /// </summary>
        GetReportFunctionURL,

        /// <summary>
        /// The instant report authentication code
        /// </summary>
        InstantReportAuthCode,

        /// <summary>
        /// The instant report URL
        /// </summary>
        InstantReportUrl,

        /// <summary>
        /// The is automatic renewal
        /// </summary>
        IsAutomaticRenewal,

        /// <summary>
        /// The is default URL
        /// </summary>
        IsDefaultURL,

        /// <summary>
        /// The is enabled
        /// </summary>
        IsEnabled,

        /// <summary>
        /// The last set identifier for previous measurement batch
        /// </summary>
        LastSetIDForPreviousMeasurementBatch,

        /// <summary>
        /// The maintenance type identifier
        /// </summary>
        MaintenanceTypeID,

        /// <summary>
        /// The market place client key
        /// </summary>
        MarketplaceClientKey,

        /// <summary>
        /// The market place client secret
        /// </summary>
        MarketplaceClientSecret,

        /// <summary>
        /// The market place consumer key
        /// </summary>
        MarketplaceConsumerKey,

        /// <summary>
        /// The market place consumer secret
        /// </summary>
        MarketplaceConsumerSecret,
    
        /// <summary>
        /// The type of the market place contract
        /// </summary>  
        MarketplaceContractType,

        /// <summary>
        /// The market place originator URL
        /// </summary>
        MarketPlaceOriginatorURL,

        /// <summary>
        /// The measurement batch identifier
        /// </summary>
        MeasurementBatchID,

        /// <summary>
        /// The method API headers
        /// </summary>
        MethodApiHeaders,

        /// <summary>
        /// The method API template
        /// </summary>
        MethodApiTemplate,

        /// <summary>
        /// The method API URL
        /// </summary>
        MethodApiURL,

        /// <summary>
        /// The method API verb
        /// </summary>
        MethodApiVerb,

        /// <summary>
        /// The method file count
        /// </summary>
        MethodFileCount,

        /// <summary>
        /// The method file destination
        /// </summary>
        MethodFileDestination,

        /// <summary>
        /// The method file extension
        /// </summary>
        MethodFileExtension,

        /// <summary>
        /// The method file source
        /// </summary>
        MethodFileSource,

        /// <summary>
        /// The method storage location
        /// </summary>
        MethodStorageLocation,

        /// <summary>
        /// The organization identifier
        /// </summary>
        OrganizationID,

        /// <summary>
        /// The operating system type
        /// </summary>
        OSType,

        /// <summary>
        /// The parameters
        /// </summary>
        Parameters,

        /// <summary>
        /// The previous measurement batch
        /// </summary>
        PreviousMeasurementBatch,

        /// <summary>
        /// The request report function URL
        /// </summary>
        RequestReportFunctionURL,

        /// <summary>
        /// The running interval in hours
        /// </summary>
        RunningIntervalInHours,

        /// <summary>
        /// Has running interval in minutes
        /// </summary>
        RunningIntervalInMinutes,

        /// <summary>
        /// The running interval in seconds
        /// </summary>
        RunningIntervalInSeconds,

        /// <summary>
        /// The sandbox organization identifier
        /// </summary>
        SandboxOrganizationID,

        /// <summary>
        /// The sandbox user group identifier
        /// </summary>
        SandboxUserGroupID,

        /// <summary>
        /// The sensor identifier
        /// </summary>
        SensorIdentifier,

        /// <summary>
        /// The sensor type identifier
        /// </summary>
        SensorTypeID,

        /// <summary>
        /// The sensor type name
        /// </summary>
        SensorTypeName,

        /// <summary>
        /// The start day
        /// </summary>
        StartDay,

        /// <summary>
        /// The start time
        /// </summary>
        StartTime,

        /// <summary>
        /// The type of the start
        /// </summary>
        StartType,

        /// <summary>
        /// The stop on error
        /// </summary>
        StopOnError,


        /// <summary>
        /// The subscription duration
        /// </summary>
        SubscriptionDuration,

        /// <summary>
        /// The subscription level identifier
        /// </summary>
        SubscriptionLevelID,

        /// <summary>
        /// The subscription level name
        /// </summary>
        SubscriptionLevelName,

        /// <summary>
        /// Whether to use DWH
        /// </summary>
        UseDWH,

        /// <summary>
        /// Whether to use tuple list or not.
        /// </summary>
        UseTupleList,

        /// <summary>
        /// The wait for node identifier
        /// </summary>
        WaitForNodeID
    }
}
