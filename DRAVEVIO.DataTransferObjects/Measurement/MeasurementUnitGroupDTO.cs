namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// A unit group with its ID, its name and the symbol of its default unit.
    /// </summary>
    public class MeasurementUnitGroupDTO : BaseDTO
    {
        /// <value> Measurement Unit group id </value>
        public int measurementUnitGroupID { get; set; }

        /// <value> Measurement Unit Group Name </value>
        public string measurementUnitGroupName { get; set; }

        /// <value> Measurement Unit Symbol </value>
        public string measurementUnitDefault { get; set; }
    }
}
