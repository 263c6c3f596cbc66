/*
 * Event log add request that adds a sub-type ID to the inherited event fields.
 */
namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogAddRequestDTO : EventLogBaseDTO
    {
        public int eventLogSubTypeID { get; set; }
    }
}
