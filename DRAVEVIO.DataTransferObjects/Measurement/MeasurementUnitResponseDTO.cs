using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// The conversion rate is relative to the group's default unit. decimal keeps the factor free
    /// of binary rounding.
    /// </summary>
    public class MeasurementUnitResponseDTO : BaseDTO
    {
        /// <value> Measurement Unit Symbol</value>
        public string measurementUnitSymbol { get; set; }

        /// <value> Measurement Unit standard</value>
        public Enumerations.MeasurementUnitStandard measurementUnitStandard { get; set; }


        /// <value> Measurement Unit Conversion Rate according to default</value>
        public decimal measurementUnitConversionRate { get; set; }
    }
}
