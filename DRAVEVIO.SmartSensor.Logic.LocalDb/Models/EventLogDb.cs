/*
 * Caches event log entries, one per EventLogId, with asset, creator, measurement type and subtype
 * details copied in as plain columns, and the grouped log IDs and comments held in serialized byte
 * columns.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("EventLogDb")]
    public class EventLogDb
    {
        /// <summary>
        /// The key comes from the event log ID itself; SQLite does not generate it.
        /// </summary>
        [PrimaryKey]
        public long EventLogId { get; set; }

        public string EventTypeName { get; set; }

        public string EventDescription { get; set; }

        /// <summary>
        /// sqlite-net creates an index on this column along with the table, which speeds up lookups
        /// by asset.
        /// </summary>
        [Indexed]
        public int AssetID { get; set; }

        public string AssetName { get; set; }

        public DateTime EventLogCreatedOn { get; set; }

        public EventLogType EventTypeID { get; set; }

        public int EventLogCreatedByUserID { get; set; }

        public string EventLogCreatedByUserName { get; set; }

        public string MeasurementTypeCode { get; set; }

        public string MeasurementTypeName { get; set; }

        public DateTime? MeasurementCreatedOn { get; set; }

        /// <summary>
        /// This column is also indexed, and it is nullable, so a filter on open or closed rows
        /// skips entries whose state is null.
        /// </summary>
        [Indexed]
        public bool? IsClosed { get; set; }

        public int CountOfEventLogs { get; set; }

        [Serialize(typeof(IList<long>))]
        public byte[] EventLogIDList { get; set; }

        [Serialize(typeof(IList<EventLogCommentResponse>))]
        public byte[] Comments { get; set; }

        public int EventLogSubtypeID { get; set; }

        public string EventLogSubtypeName { get; set; }

        public string EventLogSubtypeDisplayName { get; set; }

        public EventClosingReason? ClosingReason { get; set; }
    }
}
