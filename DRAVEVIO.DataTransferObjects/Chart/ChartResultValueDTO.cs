namespace DRAVEVIO.DataTransferObjects.Chart
{
    /// <summary>
    /// Class <c>ChartResultValueDTO</c> models the chart controller result value attributes.
    /// Inherits from BaseDTO.
    /// </summary>
    public class ChartResultValueDTO : BaseDTO
    {
        /// <summary>
        /// index of the row - indexing starts from 0
        /// </summary>
        public int rowIndex { get; set; }

        /// <summary>
        /// Cell value of the row for the columnname mentioned - column name would exist in table "ChartResultsResponseDTO". This value would be null if there are no values present.
        /// </summary>
        public string value { get; set; }
    }
}
