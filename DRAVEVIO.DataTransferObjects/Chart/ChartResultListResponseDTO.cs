using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Chart
{
    /// <summary>
    /// Class <c>ChartResultListResponseDTO</c> models the chart controller result list response attributes.
    /// </summary>
    public class ChartResultListResponseDTO : BaseDTO
    {
        /// <summary>
        /// list of chart results that have been retrieved after filtering, sorting and pagination
        /// </summary>
        public IList<ChartResultResponseDTO> resultList { get; set; }

        /// <summary>
        /// total number of rows that match with the selection criteria before pagination
        /// </summary>
        public Nullable<int> totalRowCount { get; set; }
    }
}
