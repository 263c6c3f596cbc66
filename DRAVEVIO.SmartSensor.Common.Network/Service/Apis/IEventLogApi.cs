using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.EventLog;
using DRAVEVIO.DataTransferObjects.Enumerations;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Asset Event Log API calls
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IEventLogApi
    {

        /// <summary>
        /// Retrieves the event logs asynchronous.
        /// </summary>
        /// <param name="eventLogType">Type of the event log.</param>
        /// <param name="filterClosed">if set to <c>true</c> [filter closed].</param>
        /// <param name="organizationId">organization id</param>
        /// <param name="groupEvents">United by assetid?</param>
        [Get("/EventLog")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task<List<EventLogResponseDTO>> GetEventLogsAsync(
            EventLogType eventLogType,
            bool? filterClosed,
            int? organizationId = null,
            bool groupEvents = true);

        /// <summary>
        /// Gets the event logs for the given assets. The asset IDs go in the request body, so this
        /// read is sent as a POST. Refit puts the other arguments in the query string because they
        /// are neither in the route nor marked as body: eventLogType, filterClosed and groupEvents.
        /// These are the same filters as in GetEventLogsAsync. Like every other call in this
        /// interface, it sends the APP_AssetEventLog feature code header.
        /// </summary>
        [Post("/EventLog/List")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task<List<EventLogResponseDTO>> GetEventLogsByAssetIdAsync(
            EventLogType eventLogType,
            bool? filterClosed,
            [Body] IList<int> assetIDList,
            bool groupEvents = true);

        /// <summary>
        /// Posts the event comment asynchronous.
        /// </summary>
        /// <param name="eventLogCommentRequest">The event log comment request.</param>
        [Post("/EventLog/Comment")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task PostCommentAsync([Body] EventLogCommentRequestDTO eventLogCommentRequest);

        /// <summary>
        /// Close an event by Smartcloud.
        /// </summary>
        /// <param name="closeEventLogRequest">The close event log request.</param>
        [Put("/EventLog/Close")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task CloseEventLogAsync(EventLogListUpdateRequestDTO closeEventLogRequest);

        /// <summary>
        ///  Posts the event asynchronous.
        /// </summary>
        /// <param name="eventLogAddRequest">The event log request.</param>
        [Post("/EventLog")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task<EventLogResponseDTO> AddEventAsync([Body] EventLogAddRequestDTO eventLogAddRequest);


        /// <summary>
        /// Create a new event log for support request.
        /// </summary>
        /// <param name="eventLogSupportRequest">The event log support request.</param>
        [Post("/EventLog/SupportRequest")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task<EventLogResponseDTO> RequestSupportAsync([Body] EventLogCommentRequestDTO eventLogSupportRequest);
    }
}
