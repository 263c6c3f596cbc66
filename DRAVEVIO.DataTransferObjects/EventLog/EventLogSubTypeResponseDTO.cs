/*
 * Event log sub-type entry with its ID, internal name and display name.
 */
namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogSubTypeResponseDTO : BaseDTO
    {
        public int eventLogSubTypeID { get; set; }
        public string eventLogSubTypeName { get; set; }
        public string eventlogSubTypeDisplayName { get; set; }
    }
}
