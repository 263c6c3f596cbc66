using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class EventLogResponse
    {
        public int AssetID { get; set; }
        /// <summary>
        /// EventTypeID holds the EventLogType enum, unlike EventLogSubtypeID, which is a nullable
        /// int.
        /// </summary>
        public EventLogType EventTypeID { get; set; }
        public string EventLogDescription { get; set; }
        public string EventTypeName { get; set; }
        public string EventDescription { get; set; }
        public string AssetName { get; set; }
        public long EventLogId { get; set; }
        /// <summary>
        /// Non-nullable and reads as DateTime.MinValue when unset, while MeasurementCreatedOn may
        /// be null.
        /// </summary>
        public DateTime EventLogCreatedOn { get; set; }
        public int EventLogCreatedByUserID { get; set; }
        public string EventLogCreatedByUserName { get; set; }
        /// <summary>
        /// The list and CountOfEventLogs sit beside the single EventLogId; nothing here keeps them
        /// consistent.
        /// </summary>
        public IList<long> EventLogIDList { get; set; }
        public string MeasurementTypeName { get; set; }
        public string MeasurementTypeCode { get; set; }
        public DateTime? MeasurementCreatedOn { get; set; }
        public decimal? MeasurementValue { get; set; }
        public bool? IsClosed { get; set; }
        public IList<EventLogCommentResponse> Comments { get; set; }
        public int CountOfEventLogs { get; set; }
        public int? EventLogSubtypeID { get; set; }
        public string EventLogSubtypeName { get; set; }
        public string EventLogSubtypeDisplayName { get; set; }
        /// <summary>
        /// ClosingReason and IsClosed are both nullable and set independently.
        /// </summary>
        public EventClosingReason? ClosingReason { get; set; }
    }
}
