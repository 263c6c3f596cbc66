/*
 * Condition index ratings serialized by name; NotApplicable is set to -1, so implicit numbering
 * gives Unknown 0, Good 1, Tolerable 2 and Poor 3.
 */
using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConditionIndexStatus
    {
        [DisplayName("Not Applicable")]
        NotApplicable = -1,
        Unknown,
        Good,
        Tolerable,
        Poor
    }
}
