/*
 * Holds an event log comment, limited by MaxLength to 500 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogCommentBaseDTO : BaseDTO
    {
        [MaxLength(500)]
        public string comment { get; set; }
    }
}
