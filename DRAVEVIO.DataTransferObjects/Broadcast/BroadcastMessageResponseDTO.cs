/*
 * Broadcast message response that adds a nullable ID, the creator, the creation time and the
 * message path to the inherited start and end dates.
 */
using DRAVEVIO.DataTransferObjects;
using System;

namespace DRAVEVIO.DataTransferObjects.Broadcast
{
    public class BroadcastMessageResponseDTO : BroadcastMessageBaseDTO
    {
        public int? BroadcastMessageID { get; set; }

        public int CreatedBy { get; set; }

        public DateTime CreatedOn { get; set; }

        public string MessagePath { get; set; }
    }
}
