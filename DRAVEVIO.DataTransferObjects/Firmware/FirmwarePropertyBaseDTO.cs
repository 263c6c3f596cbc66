/*
 * Abstract base holding the firmware property type, shared by the property request and response
 * shapes.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public abstract class FirmwarePropertyBaseDTO : BaseDTO
    {
        /// <summary>
        /// Firmware Property Type
        /// </summary>
        [Required]
        public FirmwarePropertyType propertyType { get; set; }
    }
}
