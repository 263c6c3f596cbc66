using System;

namespace DRAVEVIO.DataTransferObjects.Broadcast
{
    /// <summary>
    /// Class <c>BroadcastMessageBaseDTO</c> models the broadcast message controller attributes.
    /// Inherits from BaseDTO
    /// </summary>
    public abstract class BroadcastMessageBaseDTO : BaseDTO
    {
        /// <summary>
        /// broadcast message start date
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// broadcast message end date
        /// </summary>
        public DateTime EndDate { get; set; }
    }
}
