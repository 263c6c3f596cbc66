/*
 * Measurement type metadata with aggregated value points, each holding min, max and average, plus
 * an overall measurement count.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// Other types refer to this class by the plural name MeasurementsAggregateResponseDTO.
    /// </summary>
    public class MeasurementsAggregateResponseDTO : MeasurementTypeDTO
    {
   
        /// <value> aggregated measurement values</value>
        public List<MeasurementAggregateValueResponseDTO> measurements { get; set; }

        /// <value> measurement count</value>
        public int measurementCount { get; set; }
    }
}
