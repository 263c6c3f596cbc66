using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Chart
{
    public class ChartResponseDTO : BaseDTO
    {
        public int chartID { get; set; }

        public string chartName { get; set; }

        /// <summary>
        /// Lookups by chartUniqueIdentifier must also match chartGroup, since identifiers repeat
        /// across groups.
        /// </summary>
        public ChartGroup chartGroup { get; set; }

        /// <summary>
        /// identifier has to be unique per ChartGroup, e.g.:
        /// if ChartGroup = "AssetDrillDownMeasurementChart" then chartUniqueIdentifier = measurementTypeID 
        /// </summary>
        public int chartUniqueIdentifier { get; set; }
    }
}
