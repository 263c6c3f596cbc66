/*
 * A single filter value, typed as object so it can carry any kind of value.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// [Required] here rejects only a null filterValue.
    /// </summary>
    public class FirmwareDeploymentFilterValueRequestDTO : BaseDTO
    {
        /// <value> Filter Value</value>
        [Required]
        public object filterValue { get; set; }
    }
}
