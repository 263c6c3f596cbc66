namespace DRAVEVIO.DataTransferObjects.Chart
{
    /// <summary>
    /// Class <c>ChartSeriesDTO</c> models the chart controller series attributes.
    /// </summary>
    public class ChartSeriesDTO
    {
        /// <summary>
        /// ChartValueDTO refers to a series through this same chartSeriesID.
        /// </summary>
        public int chartSeriesID { get; set; }

        public string chartSeriesName { get; set; }
    }
}
