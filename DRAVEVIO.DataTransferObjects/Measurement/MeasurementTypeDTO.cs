namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// Measurement Model class
    /// </summary>
    public class MeasurementTypeDTO : BaseDTO
    {
        /// <summary>
        /// Numeric key of the type. measurementTypeCode holds its text identifier.
        /// </summary>
        public int measurementTypeID { get; set; }

        /// <value> Measurement Type </value>
        public string measurementTypeCode { get; set; }

        /// <value> Measurement Type </value>
        public string measurementTypeName { get; set; }

        /// <value> Measurement TypePrecision</value>
        public int measurementTypePrecision { get; set; }

        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
  
        /// <summary>
        /// Sort position of the type within a list of types.
        /// </summary>
        public int measurementTypeSequenceNo { get; set; }

        public bool isCumulative { get; set; }
    }
}
