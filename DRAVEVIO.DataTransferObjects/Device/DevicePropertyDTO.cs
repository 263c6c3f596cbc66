namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Class <c>DevicePropertyDTO</c> models the device controller property response attributes.
    /// Inherits from DevicePropertyBaseDTO.
    /// </summary>
    public class DevicePropertyDTO : DevicePropertyBaseDTO
    {
        /// <summary>
        /// The current value and the requested value are kept separately, both as strings.
        /// </summary>
        public string devicePropertyValue { get; set; }

        public string devicePropertyRequestedValue { get; set; }
    }
}
