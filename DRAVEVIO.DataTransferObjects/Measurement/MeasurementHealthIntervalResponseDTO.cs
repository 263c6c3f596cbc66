namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// Measurement HealthInterval model class
    /// </summary>
    public class MeasurementHealthIntervalResponseDTO : MeasurementHealthIntervalBaseDTO
    {
        /// <value> Measurement Type Name </value>
        public string measurementTypeName { get; set; }
        /// <value> Measurement Unit Group </value>
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
        /// <value> Measurement Type Codename </value>
        public string measurementTypeCode { get; set; }
        /// <value> Health Status Code</value>
        public HealthStatusDTO healthStatus { get; set; }
    }
}
