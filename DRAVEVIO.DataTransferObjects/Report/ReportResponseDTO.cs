using DRAVEVIO.DataTransferObjects.Enumerations;
using System;

namespace DRAVEVIO.DataTransferObjects.Report
{
    /// <summary>
    /// A stored report request: the base fields plus its ID, display name, request and status
    /// dates, requesting and updating user IDs, and state. requestedBy and updatedBy may be null.
    /// </summary>
    public class ReportResponseDTO : ReportBaseDTO
    {
        /// <value> Report request ID</value>
        public int id { get; set; }

        /// <value> report type diaplay name for standard and additional reports </value>
        public string typeDisplayName { get; set; }

        /// <value> Report request date</value>
        public DateTime requestDate { get; set; }

        /// <value> Report last status update date</value>
        public DateTime updateStatusDate { get; set; }

        /// <value> Report requested by user ID</value>
        public int? requestedBy { get; set; }

        /// <value> Report status updated by user ID</value>
        public int? updatedBy { get; set; }

        /// <value> state of the report </value>
        public ReportState state { get; set; }
    }
}
