/*
 * One report type: numeric ID, internal name, display name, category enum and an item type ID.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Report
{
    public class ReportTypeResponseDTO : BaseDTO
    {
        public int id { get; set; }
        public string name { get; set; }
        public string displayName { get; set; }
        public ReportCategory reportCategory { get; set; }
        public int itemTypeID { get; set; }
    }
}
