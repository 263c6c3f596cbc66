using DRAVEVIO.DataTransferObjects.Enumerations;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    /// <summary>
    /// Adds lookup names, the triggering measurement and comments to the base fields. The
    /// measurement fields are nullable, so an event without a measurement carries nulls.
    /// </summary>
    public class EventLogResponseDTO : EventLogBaseDTO
    {
        /// <summary>
        /// from eventdb
        /// </summary>
        public string eventTypeName { get; set; }

        /// <summary>
        /// from eventdb
        /// </summary>
        public string eventDescription { get; set; }

        /// <summary>
        /// from asset table
        /// </summary>
        public string assetName { get; set; }

        /// <summary>
        /// generated at insert 
        /// </summary>
        public long eventLogID { get; set; }

        /// <summary>
        /// generated at insert
        /// </summary>
        public DateTime? eventLogCreatedOn { get; set; }

        /// <summary>
        /// logged in userid or 0 if not manual insert
        /// </summary>
        public int eventLogCreatedByUserID { get; set; }

        /// <summary>
        /// logged in user's name or "System" if it's auto inserted
        /// </summary>
        public string eventLogCreatedByUserName { get; set; }

        /// <summary>
        /// aggregated status log - inserted as additonal attribute
        /// </summary>
        public IList<long> eventLogIDList { get; set; }

        /// <summary>
        /// the measurement type related to the event, from generic view
        /// </summary>
        public string measurementTypeName { get; set; }

        /// <summary>
        /// the measurement type code related to the event, from generic view
        /// </summary>
        public string measurementTypeCode { get; set; }

        /// <summary>
        /// the timestamp when the measurement triggered the event
        /// </summary>
        public DateTime? measurementCreatedOn { get; set; }


        /// <summary>
        /// the value of the measurement that triggered the event
        /// </summary>
        public decimal? measurementValue { get; set; }

        /// <summary>
        /// event status 
        /// </summary>
        public bool? isClosed { get; set; }

        //comment
        public IList<EventLogCommentResponseDTO> comments { get; set; }

        /// <summary>
        /// Reads 0 when not filled, whatever the length of eventLogIDList; nothing here keeps the
        /// two in sync.
        /// </summary>
        public int countOfEventLogs { get; set; }

        /// <summary>
        /// Nullable here, unlike EventLogAddRequestDTO where it is a plain int, so a response may
        /// carry no sub type.
        /// </summary>
        public int? eventLogSubTypeID { get; set; }

        public string eventLogSubTypeName { get; set; }

        /// <summary>
        /// The lowercase "l" in eventlog is part of the serialized name; renaming the property
        /// changes the JSON contract.
        /// </summary>
        public string eventlogSubTypeDisplayName { get; set; }

        /// <summary>
        /// event closing reason
        /// </summary>
        public EventClosingReason? closingReason { get; set; }
    }
}
