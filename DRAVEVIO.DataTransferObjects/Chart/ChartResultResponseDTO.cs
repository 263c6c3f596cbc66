using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Chart
{
    /// <summary>
    /// Class <c>ChartResultResponseDTO</c> models the chart controller result response attributes.
    /// Inherits from BaseDTO.
    /// </summary>
    public class ChartResultResponseDTO : BaseDTO
    {
        /// <summary>
        /// column name
        /// </summary>
        public string columnName { get; set; }

        /// <summary>
        /// list of result values for a given column for a particular result
        /// </summary>
        public IList<ChartResultValueDTO> resultValues { get; set; }
    }
}
