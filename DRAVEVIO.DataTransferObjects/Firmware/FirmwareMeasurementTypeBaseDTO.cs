namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// Per-firmware flags of one measurement type, shared by the request and response forms.
    /// isEditable false marks a factory mandatory type.
    /// </summary>
    public abstract class FirmwareMeasurementTypeBaseDTO : BaseDTO
    {
        /// <value> Asset type measurement ID </value>
        public int measurementTypeID { get; set; }

        /// <value> Measurement type is editable or it determines that it is a factory mandatory type.</value>
        public bool isEditable { get; set; }

        /// <value> Measurement type is a health parameter</value>
        public bool isHealthParameter { get; set; }

        public bool isEnabled { get; set; }

        public bool isVisible { get; set; }

        /// <value> Calibration is enabled for the measurement type </value>
        public bool isCalibrationEnabled { get; set; }

        /// <value> Enable Data Validation of the measurement type </value>
        public bool enableDataValidation { get; set; }

    }
}
