using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogListUpdateRequestDTO : EventLogUpdateRequestDTO
    {
        /// <summary>
        /// list of eventLogID to be updated
        /// </summary>
        public IList<long> eventLogIDList { get; set; }
        /// <summary>
        /// Leaves eventLogIDList null; callers must assign a list before adding IDs.
        /// </summary>
        public EventLogListUpdateRequestDTO()
        {
        }
    }
}
