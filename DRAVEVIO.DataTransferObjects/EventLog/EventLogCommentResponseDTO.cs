using System;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    /// <summary>
    /// Time and user fields are nullable, so a comment may come back without creator details.
    /// </summary>
    public class EventLogCommentResponseDTO : EventLogCommentBaseDTO
    {
        /// <summary>
        /// comment created time
        /// </summary>
        public DateTime? timeStamp { get; set; }

        /// <summary>
        /// comment creator userId
        /// </summary>
        public int? userID { get; set; }

        /// <summary>
        /// comment creator username
        /// </summary>
        public string userName { get; set; }
    }
}
