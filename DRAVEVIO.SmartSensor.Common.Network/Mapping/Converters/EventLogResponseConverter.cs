/*
 * Turns an event log entry into a request to add an event log. It copies the asset, description
 * and subtype, and casts the event type to its int value.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;
namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class EventLogResponseConverter :
        ITypeConverter<EventLogResponse, EventLogAddRequest>
    {
        public EventLogAddRequest Convert(EventLogResponse source, EventLogAddRequest destination, ResolutionContext context)
        {
            return new EventLogAddRequest
            {
                AssetID = source.AssetID,
                EventLogDescription = source.EventDescription,
                EventLogSubTypeID = source.EventLogSubtypeID,
                EventTypeID = (int)source.EventTypeID
            };
        }
    }
}
