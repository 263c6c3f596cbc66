namespace DRAVEVIO.DataTransferObjects.Chart
{
    /// <summary>
    /// Class <c>ChartValueDTO</c> models the chart controller value attributes.
    /// </summary>
    public class ChartValueDTO
    {
        public int chartSeriesID { get; set; }

        /// <summary>
        /// Nullable, so a series may have no value at a timestamp.
        /// </summary>
        public decimal? value { get; set; }
    }
}
