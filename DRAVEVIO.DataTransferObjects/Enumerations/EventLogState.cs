using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Defines the states for the event log.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EventLogState
    {
        /// <summary>
        /// Signifies that the event log is in an Ignored state.
        /// </summary>
        Ignored = 1,

        /// <summary>
        /// Signifies that the event log is in an Acknowledged state.
        /// </summary>
        Acknowledged = 2
    }
}
