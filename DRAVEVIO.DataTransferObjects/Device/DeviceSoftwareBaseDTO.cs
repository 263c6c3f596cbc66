using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Class <c>DeviceSoftwareBaseDTO</c> models the device software base attributes.
    /// Inherits from BaseDTO.
    /// </summary>
    public abstract class DeviceSoftwareBaseDTO : BaseDTO
    {
        /// <summary>
        /// required device software version
        /// </summary>
        [Required]
        [MaxLength(20)]
        public string softwareVersion { get; set; }
        /// <summary>
        /// device software details
        /// </summary>
        public string softwareDetails { get; set; }

        /// <summary>
        /// required device category ID
        /// </summary>
        [Required]
        public int deviceCategoryID { get; set; }
    }
}
