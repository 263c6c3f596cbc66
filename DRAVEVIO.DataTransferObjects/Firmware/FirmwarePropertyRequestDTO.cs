/*
 * Pairs the inherited property type with a value typed as object; [Required] rejects only a null
 * value.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwarePropertyRequestDTO : FirmwarePropertyBaseDTO
    {
        /// <summary>
        /// Firmware Property Value
        /// </summary>
        [Required]
        public object propertyValue { get; set; }
    }
}
