/*
 * Holds the connection state that MSR responses report.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System.Runtime.Serialization;

    /// <summary>
    /// Serialized as the strings Connected and Disconnected, taken from the EnumMember values.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MSRConnectionStatus
    {
        [EnumMember(Value = "Connected")]
        Connected = 0,
        [EnumMember(Value = "Disconnected")]
        Disconnected = 1,
    }
}
