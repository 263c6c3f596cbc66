using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Class <c>DeviceConfigurationResponseDTO</c> models the device configuration controller response attributes.
    /// Inherits from DeviceConfigurationBaseDTO.
    /// </summary>
    public class DeviceConfigurationResponseDTO : DeviceConfigurationBaseDTO
    {
        /// <summary>
        /// get the device types
        /// </summary>
        public DeviceType deviceType { get; set; }


        /// <summary>
        /// the identifier of the device category
        /// </summary>
        public int? deviceCategoryID { get; set; }

        /// <summary>
        /// the name of the device category
        /// </summary>
        public string deviceCategoryName { get; set; }
    }
}
