/*
 * Asset kinds serialized by name with explicit values 1 to 10; no member is 0, so
 * default(AssetType) matches no named member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AssetType
    {
        Motor = 1,
        Pump = 2,
        Bearing = 3,
        Drive = 4,
        Generator = 5,
        Transformer = 6,
        Ambient = 7,
        ECMDrive = 8,
        GenericMachine = 9,
        Gearing = 10
    }
}
