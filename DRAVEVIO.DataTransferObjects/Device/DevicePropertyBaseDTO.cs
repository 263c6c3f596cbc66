namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Class <c>DevicePropertyBaseDTO</c> models the device property controller base attributes.
    /// </summary>
    public abstract class DevicePropertyBaseDTO : BaseDTO
    {
        /// <summary>
        /// the ID of the device property key
        /// </summary>
        public int devicePropertyKeyID { get; set; }

        /// <summary>
        /// name of the device propert
        /// </summary>
        public string devicePropertyKeyName { get; set; }
    }
}
