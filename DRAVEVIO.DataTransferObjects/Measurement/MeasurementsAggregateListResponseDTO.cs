using DRAVEVIO.DataTransferObjects.Enumerations;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// Aggregated Measurement Values Response DTO
    /// </summary>
    public class MeasurementsAggregateListResponseDTO : BaseDTO
    {
        /// <value> Related Asset ID </value>
        public int assetID { get; set; }

        /// <value> Measurment Types with values </value>
        public IList<MeasurementsAggregateResponseDTO> measurementTypeList { get; set; }

        /// <value> Measurment chart aggregation type </value>
        public AggregationType aggregationType { get; set; }
    }
}
