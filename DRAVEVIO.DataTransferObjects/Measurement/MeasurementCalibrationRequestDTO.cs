using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// Measurement Calibration Request DTO
    /// </summary>
    public class MeasurementCalibrationRequestDTO : BaseDTO
    {
        /// <value> Measurement Type ID </value>
        [Required]
        public int measurementTypeID { get; set; }

        /// <value> Measurement Calibration Value </value>
        [Required]
        public double? value { get; set; }
    }
}
