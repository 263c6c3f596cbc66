/*
 * Keys for four condition indices plus the overall one, serialized by name and numbered 0 to 4 in
 * declaration order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConditionIndexKey
    {
        ConditionIndexForAvailability,
        ConditionIndexForReliability,
        ConditionIndexForEnvironment,
        ConditionIndexForStress,
        OverallConditionIndex
    }
}
