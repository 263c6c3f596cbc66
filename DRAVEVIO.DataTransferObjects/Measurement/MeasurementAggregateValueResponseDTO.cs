using System;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// One aggregation group. Min, max and average are typed object like the inherited
    /// measurementValue. The group also carries its start and end time and the number of
    /// measurements it holds.
    /// </summary>
    public class MeasurementAggregateValueResponseDTO : MeasurementValueResponseDTO
    {
        /// <value> Min Measurement value which measured in time </value>
        public object measurementMinValue { get; set; }

        /// <value> Max Measurement value which measured in time </value>
        public object measurementMaxValue { get; set; }

        /// <value> Avg Measurement value which measured in time </value>
        public object measurementAvgValue { get; set; }

        /// <value> Start Date value which measured in time </value>
        public DateTime? measurementCreatedOnStartDate { get; set; }

        /// <value> End Date value which measured in time </value>
        public DateTime? measurementCreatedOnEndDate { get; set; }

        /// <value>  measurement count of group value</value>
        public int measurementCount { get; set; }
    }
}
