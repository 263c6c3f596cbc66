using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Class <c>DeviceConfigurationBaseDTO</c> models the device configuration controller request attributes.
    /// Inherits from BaseDTO.
    /// </summary>
    public abstract class DeviceConfigurationBaseDTO : BaseDTO
    {
        /// <summary>
        /// the identifier of the API
        /// </summary>
        public string apiKey { get; set; }

        /// <summary>
        /// the last updated date of configuration
        /// </summary>
        public DateTime lastUpdateTimestamp { get; set; }
        /// <summary>
        ///  the properties of the device
        /// </summary>
        public IList<DevicePropertyDTO> deviceProperties { get; set; }
    }
}
