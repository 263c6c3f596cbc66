/*
 * Report request in which dates, unit standard and assets are plain strings, with flags for
 * anomalies, urgency matrix and force.
 */
namespace DRAVEVIO.DataTransferObjects.Report
{
    public class ReportRequestDTO : BaseDTO
    {
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string unitStandard { get; set; }
        public bool includeAnomaly { get; set; }
        public bool includeUrgencyMatrix { get; set; }
        public string assets { get; set; }
        public bool force { get; set; }
    }
}
