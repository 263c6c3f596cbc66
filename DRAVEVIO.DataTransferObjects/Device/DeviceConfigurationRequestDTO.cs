using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Class <c>DeviceConfigurationRequestDTO</c> models the device controller asset request attributes.
    /// Inherits from DeviceConfigurationBaseDTO.
    /// </summary>
    public class DeviceConfigurationRequestDTO : DeviceConfigurationBaseDTO
    {
        /// <summary>
        /// the identifier of the device (eg. Mobile, Gateway)
        /// </summary>
        [Required]
        public int deviceTypeID { get; set; }

        /// <summary>
        /// the identifier of the device category
        /// </summary>
        [Required]
        public int deviceCategoryID { get; set; }

    }
}
