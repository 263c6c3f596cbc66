/*
 * Comment request that adds a Required long ID of the event log being commented on.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogCommentRequestDTO : EventLogCommentBaseDTO
    {
        [Required]
        public long eventLogID { get; set; }
    }
}
