using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// deviceTypeName holds the DeviceType enum, not a string.
    /// </summary>
    public class DeviceTypeDTO : BaseDTO
    {
        /// <summary>
        /// device type ID
        /// </summary>
        public int deviceTypeID { get; set; }

        /// <summary>
        /// device type name
        /// </summary>
        public DeviceType deviceTypeName { get; set; }
    }
}
