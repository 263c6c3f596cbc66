using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.EventLog;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    /// API wrapper for EventLogApi
    /// </summary>
    public class EventLogApi : BaseApi<IEventLogApi>
    {
        /// <summary>
        /// Returns api call object for getting event log
        /// </summary>
        /// <param name="eventLogType">Type of requested event log</param>
        /// <param name="organizationId">Id of the organization</param>
        /// <param name="groupEvents">Flag if events should be grouped into single event</param>
        /// <param name="filterClosed">Flag if closed events are included in request</param>
        /// <returns>Api call object for getting event logs</returns>
        public static IApiCall<List<EventLogResponse>> GetEventLogs(EventLogType eventLogType, int? organizationId = null, bool groupEvents = true, bool filterClosed = false)
        {
            return CreateApiCall(async () =>
            {
                // The data-model EventLogType is converted to the DTO enum by the map in
                // EventLogApiProfile.
                var request = Map<DataTransferObjects.Enumerations.EventLogType>(eventLogType);
                // The service takes filterClosed before organizationId, an order that differs from
                // this method's parameters. Keep it when editing.
                var response = await Api.GetEventLogsAsync(request, filterClosed, organizationId, groupEvents);
                return Map<List<EventLogResponse>>(response);
            });
        }

        /// <summary>
        /// Returns api call object for getting event log
        /// </summary>
        /// <param name="eventLogType">Type of requested event log</param>
        /// <param name="assetIdList">Id of the asset to request event logs foe</param>
        /// <param name="groupEvents">Flag if events should be grouped into single event</param>
        /// <param name="filterClosed">Flag if closed events are included in request</param>
        /// <returns></returns>
        public static IApiCall<List<EventLogResponse>> GetEventLogsByAssetId(EventLogType eventLogType, IList<int> assetIdList, bool groupEvents = true, bool filterClosed = false)
        {
            return CreateApiCall(async () =>
            {
                var request = Map<DataTransferObjects.Enumerations.EventLogType>(eventLogType);
                // As above, filterClosed precedes the asset id list in the service signature.
                var response = await Api.GetEventLogsByAssetIdAsync(request, filterClosed, assetIdList, groupEvents);
                return Map<List<EventLogResponse>>(response);
            });
        }
        
        /// <summary>
        /// Create new comment for requested event
        /// </summary>
        /// <param name="comment">Comment details object for creating new comment</param>
        /// <returns>Api call object for posting new comment for event</returns>
        public static IApiCall<bool> PostComment(EventLogCommentRequest comment)
        {
            // PostComment and RequestSupport send the same DTO type, and only the endpoint
            // differs.
            return CreateApiCall(
                async () =>
                {
                    var commentDto = Map<EventLogCommentRequestDTO>(comment);
                    await Api.PostCommentAsync(commentDto);
                    return true;
                });
        }

        /// <summary>
        /// Close event log
        /// </summary>
        /// <param name="request">Request containing eventlogids that will be closed and specified the reason of closing event log</param>
        /// <returns>Dismissal of event log result</returns>
        public static IApiCall<bool> DismissEventLog(EventLogListUpdateRequest request)
        {
            return CreateApiCall(async () =>
            {
                var requestDto = Map<EventLogListUpdateRequestDTO>(request);
                // Dismissing maps to the close endpoint. True comes back only after it completes
                // without throwing.
                await Api.CloseEventLogAsync(requestDto);
                return true;
            });
        }

        /// <summary>
        /// Add event
        /// </summary>
        /// <param name="eventLog">event log</param>
        /// <param name="assetUniqueId">asset unique id</param>
        /// <returns>IApiCall of EventLogResponse</returns>
        public static IApiCall<EventLogResponse> AddEvent(EventLogResponse eventLog, string assetUniqueId)
        {
            // The ChangeLog and the last argument are built when AddEvent is called, before the
            // delegate runs. A null eventLog therefore throws here, not inside the call object.
            // The entity id is EventLogId as text, and the asset unique id is passed as Parameter.
            return CreateSyncableApiCall(
                 async () =>
                 {
                     // The mapping takes two steps. EventLogResponseConverter first turns the
                     // response into an EventLogAddRequest, and a plain member map then yields the
                     // DTO. Both maps must stay in EventLogApiProfile.
                     var requestDto = Map<EventLogAddRequestDTO>(Map<EventLogAddRequest>(eventLog));
                     var response = await Api.AddEventAsync(requestDto);
                     return Map<EventLogResponse>(response);
                 },
                 new ChangeLog()
                 {
                     Method = ChangeMethod.Add,
                     Type = DataModels.EntityType.EventLog,
                     Parameter = assetUniqueId,
                     EntityId = eventLog.EventLogId.ToString()
                 },
                 eventLog,
                 eventLog.AssetID == 0
                 );
        }

        /// <summary>
        /// Request support for event log.
        /// </summary>
        /// <param name="request">Support request object containing information about notification details.</param>
        /// <returns></returns>
        public static IApiCall<bool> RequestSupport(EventLogCommentRequest request)
        {
            return CreateApiCall(async () =>
            {
                var requestDto = Map<EventLogCommentRequestDTO>(request);
                await Api.RequestSupportAsync(requestDto);
                return true;
            });
        }

        /// <summary>
        /// Specifies mapping profile for current API
        /// </summary>
        /// <returns></returns>
        protected override Profile ProvideMapProfile()
        {
            return new EventLogApiProfile();
        }
    }
}
