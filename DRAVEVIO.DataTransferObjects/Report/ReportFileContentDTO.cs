namespace DRAVEVIO.DataTransferObjects.Report
{
    /// <summary>
    /// File content together with the report's file name.
    /// </summary>
    public class ReportFileContentDTO : FileContentDTO
    {
        /// <value> Report file name </value>
        public string fileName { get; set; }
    }
}
