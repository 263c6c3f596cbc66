/*
 * Subscription levels serialized by name: Undefined 0, None 1, Full 2, Basic 3.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SubscriptionType
    {
        Undefined,
        None,
        Full,
        Basic
    }
}
