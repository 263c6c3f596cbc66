using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Class <c>DeviceBaseDTO</c> models the base attributes of the devices.
    /// Inherits from BaseDTO.
    /// </summary>
    public abstract class DeviceBaseDTO : BaseDTO
    {
        /// <summary>
        /// the unique identifier of the device that will be forced to set by the client
        /// </summary>
        [Required]
        public string deviceUID { get; set; }
        /// <summary>
        /// the device description
        /// </summary>
        [Required]
        public string manufacturer { get; set; }
        /// <summary>
        /// the model of the device
        /// </summary>
        [Required]
        public string model { get; set; }
        /// <summary>
        /// operating system type
        /// </summary>
        [Required]
        public string osType { get; set; }
        /// <summary>
        /// operating system version
        /// </summary>
        [Required]
        public string osVersion { get; set; }
        /// <summary>
        /// the application version that is installed on the device
        /// </summary>
        [Required]
        public string appVersion { get; set; }
        /// <summary>
        /// the Id of the device category
        /// </summary>
        public int? deviceCategoryID { get; set; }
        /// <summary>
        /// the device type of the device. Must be one of the predefined "device type"s
        /// </summary>
        public DeviceType deviceType { get; set; }
        /// <summary>
        /// the description of the device if any needed to be more specified
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// the device name
        /// </summary>
        public string deviceName { get; set; }
        /// <summary>
        /// the device Name
        /// </summary>
        public string deviceCategoryName { get; set; }
    }
}
