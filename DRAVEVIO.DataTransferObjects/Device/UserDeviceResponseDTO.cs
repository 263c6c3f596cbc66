using DRAVEVIO.DataTransferObjects.Enumerations;
using System;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Class <c>UserDeviceResponseDTO</c> models the device controller response attributes.
    /// Inherits from DeviceBaseDTO.
    /// </summary>
    public class UserDeviceResponseDTO : DeviceBaseDTO
    {
        /// <summary>
        /// last user online status
        /// </summary>
        public bool? lastOnlineStatus { get; set; }
        /// <summary>
        /// the date value of last time user online
        /// </summary>
        public DateTime? lastOnlineTime { get; set; }
        /// <summary>
        /// gets the last status of the device
        /// </summary>
        public DeviceStatus lastDeviceStatus { get; set; }
    }
}
