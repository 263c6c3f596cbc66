/*
 * Log source kinds serialized by name; Undefined is 0 and Backend is 1.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LogType
    {
        Undefined,
        Backend,
        /// <summary>
        /// Client is set to 4, which leaves 2 and 3 unused, so Worker follows as 5 and SensorError
        /// ends at 12.
        /// </summary>
        Client = 4,
        Worker,
        Database,
        App,
        Portal,
        Gateway,
        Ability,
        ServIS,
        SensorError
    }
}
