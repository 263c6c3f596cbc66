using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Config
{
    /// <summary>
    /// Id must equal the type's ID exactly, case included. TypeOfConfig is the type instantiated,
    /// and need not be the class carrying the attribute.
    /// </summary>
    internal abstract class RegisterAttribute : Attribute
    {
        /// <summary>
        /// Constructor may be used from derived constructors to set the props
        /// </summary>
        /// <param name="id">id of the device or communication type</param>
        /// <param name="typeOfConfig">type of config of device/communication</param>
        public RegisterAttribute(string id, Type typeOfConfig)
        {
            this.Id = id;
            this.TypeOfConfig = typeOfConfig;            
        }        

        /// <summary>
        /// Id for communication type or device as specified in its class
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Type of config for the device or communication type
        /// </summary>
        public Type TypeOfConfig { get; private set; }
    }

    /// <summary>
    /// Another class registered under the same id in any scanned assembly makes every later
    /// resolution throw.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal class RegisterCommunicationConfig : RegisterAttribute
    {
        public RegisterCommunicationConfig(string communicationTypeId, Type typeOfConfig)
            : base(communicationTypeId, typeOfConfig)
        {            
        }
    }

    /// <summary>
    /// TypeOfConfig must derive from DeviceConfig for a device type to resolve.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal class RegisterDeviceConfig : RegisterAttribute
    {
        /// <summary>
        /// Constructor may be used from derived constructors to set the props
        /// </summary>
        /// <param name="deviceTypeId">Device type id as specified in it class</param>
        /// <param name="typeOfConfig">Type of config for the device type</param>
        public RegisterDeviceConfig(string deviceTypeId, Type typeOfConfig)
            : base(deviceTypeId, typeOfConfig)
        {            
        }
    }
}
