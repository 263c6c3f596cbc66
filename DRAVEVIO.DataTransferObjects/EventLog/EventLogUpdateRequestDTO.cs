using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    /// <summary>
    /// Nullable, so an update can send only a comment without a closing reason.
    /// </summary>
    public class EventLogUpdateRequestDTO : EventLogCommentBaseDTO
    {
        /// <summary>
        /// update event status Closed/Open
        /// </summary>
        public EventClosingReason? closingReason { get; set; }
    }
}
