/*
 * Declares the AutoMapper maps that EventLogApi's Map calls use for event log types, comments,
 * close requests and added events.
 */
using DRAVEVIO.DataTransferObjects.EventLog;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    internal class EventLogApiProfile : Profile
    {
        public EventLogApiProfile()
        {
            CreateMap<EventLogType, DataTransferObjects.Enumerations.EventLogType>();
            CreateMap<EventLogResponseDTO, EventLogResponse>();
            CreateMap<EventLogCommentResponseDTO, EventLogCommentResponse>();
            CreateMap<EventLogCommentRequest, EventLogCommentRequestDTO>();
            CreateMap<EventLogListUpdateRequest, EventLogListUpdateRequestDTO>();
            CreateMap<EventLogAddRequest, EventLogAddRequestDTO>();
            // AddEvent maps in two steps: this converter turns EventLogResponse into
            // EventLogAddRequest, and the map above then turns that into EventLogAddRequestDTO.
            CreateMap<EventLogResponse, EventLogAddRequest>().ConvertUsing(new EventLogResponseConverter());
            // Closing reasons map in both directions through these two separate maps.
            CreateMap<EventClosingReason, DataTransferObjects.Enumerations.EventClosingReason>();
            CreateMap<DataTransferObjects.Enumerations.EventClosingReason, EventClosingReason>();
        }
    }
}
