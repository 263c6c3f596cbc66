using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining different states of report
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ReportState
    {
        /// <summary>
        /// State indicating request has been sent
        /// </summary>
        Requested = 1,

        /// <summary>
        /// State indicating request has been revoked
        /// </summary>
        Revoked = 2,

        /// <summary>
        /// State indicating request has been rejected
        /// </summary>
        Rejected = 3,

        /// <summary>
        /// State indicating request has been completed
        /// </summary>
        Completed = 4,


        /// <summary>
        /// State when the report generation workflow is still in progress
        /// </summary>
        Pending = 5,


        /// <summary>
        /// State when there is any error generating the report
        /// </summary>
        Error = 6
    }
}
