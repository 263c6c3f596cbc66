using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// Base Model of Measurement HealthInterval class
    /// </summary>
    public abstract class MeasurementHealthIntervalBaseDTO : BaseDTO
    {
        /// <value> Measurement Type ID </value>
        [Required]
        public int measurementTypeID { get; set; }
        /// <value> Health Status Value From Value </value>
        [Required]
        public double valueFrom { get; set; }
        /// <value> Health Status Value To Value </value>
        [Required]
        public double valueTo { get; set; }
        /// <value> Enable Notification </value>
        public bool enableNotification { get; set; }
    }
}
