/*
 * Identifies a scatter plot by numeric ID, display name and code string.
 */
namespace DRAVEVIO.DataTransferObjects.Plot
{
    public class ScatterPlotResponseDTO : BaseDTO
    {
        public int scatterPlotID { get; set; }
        public string scatterPlotName { get; set; }
        public string scatterPlotCode { get; set; }
    }
}
