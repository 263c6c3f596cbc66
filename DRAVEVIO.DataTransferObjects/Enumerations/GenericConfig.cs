/*
 * Generic configuration names serialized by name; after Undefined at 0 the members run
 * alphabetically with implicit values, ending at WorkflowMethodConfiguration 15, so adding a name
 * in its alphabetical place shifts the numbers of every member that follows it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GenericConfig
    {
        Undefined,
        ApplicationUpdateURL,
        AssetHealthSupportEmail,
        AutomaticEventDismissalConfiguration,
        ConfigurationProfile,
        GenericWorkerConfiguration,
        LandingPageSmartSensor,
        LandingPagePowerTrain,
        LatestAppVersion,
        MaintenanceModeConfiguration,
        MarketplaceOriginator,
        MarketplaceCredentials,
        MarketplaceSandbox,
        OrganizationSubscriptionNew,
        ReportConfiguration,
        WorkflowMethodConfiguration
    }
}
