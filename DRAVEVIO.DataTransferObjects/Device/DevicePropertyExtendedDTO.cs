namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Metadata for editing a property key. dataTypeID and dataTypeName describe the value type.
    /// validationExpression and validationDescription are plain strings, and no check here ties
    /// them to isValidationRequired.
    /// </summary>
    public class DevicePropertyExtendedDTO : DevicePropertyBaseDTO
    {
        /// <summary>
        /// determines if the device property requires validation to be valid
        /// </summary>
        public bool isValidationRequired { get; set; }

        /// <summary>
        /// determines if the device property is editable by users or not
        /// </summary>
        public bool isEditable { get; set; }

        /// <summary>
        /// validation expression for validating dervice properties
        /// </summary>
        public string validationExpression { get; set; }

        /// <summary>
        /// validation description
        /// </summary>
        public string validationDescription { get; set; }

        /// <summary>
        /// default property key value
        /// </summary>
        public string devicePropertyKeyDefaultValue { get; set; }

        /// <summary>
        /// data type ID
        /// </summary>
        public int dataTypeID { get; set; }

        /// <summary>
        /// data type name
        /// </summary>
        public string dataTypeName { get; set; }
    }
}
