using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Adds required content and file name to the base rules, where softwareVersion is limited to
    /// 20 characters.
    /// </summary>
    public class DeviceSoftwareAddRequestDTO : DeviceSoftwareBaseDTO
    {
        /// <summary>
        /// required software content
        /// </summary>
        [Required]
        public string softwareContent { get; set; }

        /// <summary>
        /// required file name
        /// </summary>
        [Required]
        public string fileName { get; set; }
    }
}
