/*
 * Lists the network link types an MSR request can name.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System.Runtime.Serialization;

    /// <summary>
    /// StringEnumConverter writes the EnumMember text, so the JSON holds "LAN" or "GPRS" rather
    /// than 0 or 1.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MSRConnectionType
    {
        [EnumMember(Value = "LAN")]
        Lan = 0,
        [EnumMember(Value = "GPRS")]
        Gprs = 1,
    }
}
