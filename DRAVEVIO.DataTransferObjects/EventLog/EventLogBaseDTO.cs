using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    /// <summary>
    /// Shared by add requests and responses; assetID and eventTypeID read as 0 when omitted.
    /// </summary>
    public class EventLogBaseDTO : BaseDTO
    {
        /// <summary>
        /// existing asset ID (also for gateway)
        /// </summary>
        public int assetID { get; set; }

        /// <summary>
        /// mandatory type ID - existing in eventdb table. Will be stored.
        /// </summary>
        public EventLogType eventTypeID { get; set; }

        /// <summary>
        /// free text up to 200 characters
        /// </summary>
        public string eventLogDescription { get; set; }
    }
}
