/*
 * Broadcast message request that adds PDF content to the inherited start and end dates.
 */
namespace DRAVEVIO.DataTransferObjects.Broadcast
{
    public class BroadcastMessageRequestDTO : BroadcastMessageBaseDTO
    {
        public string PdfContent { get; set; }
    }
}
