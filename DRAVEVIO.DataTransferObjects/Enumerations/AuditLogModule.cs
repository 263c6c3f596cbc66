/*
 * Audit log modules serialized by name; there is no Undefined member, so the default value 0 is
 * FirmwareManagement.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AuditLogModule
    {
        FirmwareManagement,
        MarketplaceManagement,
        WorkerService,
        SubscriptionManagement,
        ActivationCodeManagement
    }
}
