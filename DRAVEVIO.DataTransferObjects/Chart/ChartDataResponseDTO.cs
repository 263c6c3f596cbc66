using System.Collections.Generic;

using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Chart
{
    /// <summary>
    /// Class <c>ChartDataResponseDTO</c> models the chart controller response attributes.
    /// Inherits from ChartResponseDTO.
    /// </summary>
    public class ChartDataResponseDTO : ChartResponseDTO
    {
        /// <summary>
        /// Unlike the other members this is a field, so code that reflects only over properties
        /// will not see it.
        /// </summary>
        public string chartDescription;

        public ChartType chartType { get; set; }

        public int? chartUnitGroupID { get; set; }

        public string chartUnitGroupName { get; set; }

        public IList<ChartSeriesDTO> chartSeries { get; set; }

        public IList<ChartValuesDTO> chartValues { get; set; }
    }
}
