/*
 * KPI data kinds serialized by name with values 1 to 4, so the value 0 names no member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TimeBasedKPIType
    {
        ConditionIndex = 1,
        AnomalyDetection = 2,
        RawData = 3,
        FFTData = 4
    }
}
