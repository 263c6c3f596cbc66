using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// One value keyed by measurement type code. The value travels as a string.
    /// </summary>
    public class MeasurementRequestDTO : BaseDTO
    {
        /// <value> Measurement Type identifier </value>
        [Required]
        public string measurementTypeCode { get; set; }

        /// <value> Measurement value </value>
        [Required]
        public string value { get; set; }
    }
}
