using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration of events, alarms and alerts severities.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EventLogType
    {
        /// <summary>
        /// Indicates either event or alarm or alert defined in the system.
        /// </summary>
        All = 0,

        /// <summary>
        /// Recommendation severity.
        /// </summary>
        [Description("Recommendations")]
        Recommendations = 1,

        /// <summary>
        /// Alarm severity.
        /// </summary>
        [Description("Alarms")]
        Alarms = 2,

        /// <summary>
        /// Alert severity.
        /// </summary>
        [Description("Alerts")]
        Alerts = 3,

        /// <summary>
        /// Comment from the user.
        /// </summary>
        Comment = 4,

        /// <summary>
        /// Maintenance State Data Generated from the system.
        /// </summary>
        Maintenance = 8,

        /// <summary>
        /// Sample data generated from the motor fleet logic app.
        /// </summary>
        Diagnostic = 9
    }
}
