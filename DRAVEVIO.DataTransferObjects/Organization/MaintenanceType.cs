/*
 * Maintenance kinds serialized by name: Undefined 0 and FOTA 1.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MaintenanceType
    {
        Undefined,
        FOTA        
    }
}
