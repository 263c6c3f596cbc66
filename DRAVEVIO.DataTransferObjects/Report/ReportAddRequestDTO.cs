/*
 * Extends ReportBaseDTO with a file name and that file's content held as a string.
 */
namespace DRAVEVIO.DataTransferObjects.Report
{
    public class ReportAddRequestDTO : ReportBaseDTO
    {
        public string content { get; set; }
        public string fileName { get; set; }
    }
}
