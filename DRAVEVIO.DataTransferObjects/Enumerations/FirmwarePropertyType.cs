/*
 * Firmware property types serialized by name with explicit values 1 to 6; none is 0, and the enum
 * carries no Flags attribute.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FirmwarePropertyType
    {
        ClearTrendData = 1,
        ClearCumulativeData = 2,
        ClearTagConfig = 3,
        ClearNameplateData = 4,
        ClearFlash = 5,
        EnablePasskeyRecovery = 6
    }
}
