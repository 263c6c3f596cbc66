using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.EventLog;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Parameters that do not appear in a route template are sent as query values. groupEvents is a
    /// plain bool, so it is always sent, while the nullable filterClosed and organizationId can be
    /// null. GetEventLogsByAssetIdAsync uses POST so the asset ID list goes in the body, with its
    /// other arguments still in the query. Closing takes a list request, so one call can close
    /// several events.
    /// </summary>
    public interface IEventLogApi
    {
        /// <summary>
        /// Method to retrieve EventLogs
        /// </summary>
        /// <param name="eventLogType">State of the Event</param>
        /// <param name="filterClosed">Whether to filter Closed Events</param>
        /// <param name="organizationId">Organization unique ID</param>
        /// <returns>List of EventLogs</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v2/EventLogs")]
        Task<List<EventLogResponseDTO>> GetEventLogsAsync(EventLogType eventLogType, bool? filterClosed, int? organizationId, bool groupEvents);

        /// <summary>
        /// Method to retrieve EventLogs by given asset IDs
        /// </summary>
        /// <param name="eventLogType">State of the Event</param>
        /// <param name="filterClosed">Whether to filter Closed Events</param>
        /// <param name="assetIDList">Asset IDs</param>
        /// <returns>List of EventLogs</returns>
        [Headers("x-client-name : app")]
        [Post("/api/v2/Eventlogs/assets")]
        Task<List<EventLogResponseDTO>> GetEventLogsByAssetIdAsync(EventLogType eventLogType, bool? filterClosed, [Body] IList<int> assetIDList, bool groupEvents);

        /// <summary>
        /// Method to Post a Comment to the selected Event
        /// </summary>
        /// <param name="eventLogCommentRequest">Event Comment Object</param>
        [Headers("x-client-name : app")]
        [Post("/api/v1/EventLogs/Comment")]
        Task PostCommentAsync(EventLogCommentRequestDTO eventLogCommentRequest);

        /// <summary>
        /// Method to Close the selected Event
        /// </summary>
        /// <param name="closeEventLogRequest">Event Close Comment Object list</param>
        [Headers("x-client-name : app")]
        [Put("/api/v2/EventLogs/Close")]
        Task CloseEventLogAsync(EventLogListUpdateRequestDTO closeEventLogRequest);

        /// <summary>
        /// Method to create a new Event for the Asset
        /// </summary>
        /// <param name="eventLogAddRequest">Event log to add</param>
        /// <returns>EventLog</returns>
        [Headers("x-client-name : app")]
        [Post("/api/v3/EventLogs")]
        Task<EventLogResponseDTO> AddEventAsync(EventLogAddRequestDTO eventLogAddRequest);

        /// <summary>
        /// Method to request support for the Event log
        /// </summary>
        /// <param name="eventLogSupportRequest">Request support Event log comment</param>
        /// <returns>New event log with support comment</returns>
        [Headers("x-client-name : app")]
        [Post("/api/v2/EventLogs/support")]
        Task<EventLogResponseDTO> RequestSupportAsync(EventLogCommentRequestDTO eventLogSupportRequest);
    }
}
