/*
 * Identifies a histogram by numeric ID, display name and code string.
 */
namespace DRAVEVIO.DataTransferObjects.Plot
{
    public class HistogramResponseDTO : BaseDTO
    {
        public int histogramID { get; set; }
        public string histogramName { get; set; }
        public string histogramCode { get; set; }
    }
}
