using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.Connectivity.SDK.Core.Config
{
    /// <summary>
    /// Base for a device type's config. For ConfigResolver to find it, an assembly whose module
    /// name starts with DRAVEVIO.Connectivity.SDK must hold a RegisterDeviceConfig whose id equals
    /// the device type ID exactly and whose TypeOfConfig names the subclass. That subclass needs a
    /// public parameterless constructor. One instance is created per ID and reused for every later
    /// lookup, so state kept in a config is shared across all devices of that type.
    /// </summary>
    internal abstract class DeviceConfig : SingletonClass<DeviceConfig>
    {
        /// <summary>
        /// Used by the ConnectivityManager to resolve Device Types that support the specified communication types.
        /// </summary>
        public abstract DeviceType DeviceType { get; }

        /// <summary>
        /// As each device could have multiple communication protocol as its communication options, this property is used by plugin specific connectivity implementation to identify which devices could be identified through the selected communication protocol
        /// </summary>
        public abstract CommunicationType CommunicationType { get; }

        /// <summary>
        /// This method is used the identify the device from the list for the device tyoe which the communication is looking for
        /// </summary>
        /// <param name="discoveredDevice">An object taken from the list of devices obtained through the communication discovery method</param>
        /// <returns>A boolean decesion whether the device is of the specific type which the corresponding communication is looking for</returns>
        public abstract bool IsDeviceTypeMatching(object discoveredDevice);

        /// <summary>
        /// Connectivity implementation specific device configurations - required to resolve the device model which could use communication. For example : APIs
        /// This method is used to resolve the device object which is used for all device interaction
        /// </summary>
        /// <param name="discoveredDevice">An object taken from the list of devices obtained through the communication discovery method</param>
        /// <returns>Device </returns>
        public abstract Device ResolveDeviceModel(object discoveredDevice);

        /// <summary>
        /// Gets a value as to whether this device type requires pairing before it can be communicated with
        /// </summary>
        public abstract bool IsPairingRequiredToCommunicate { get; }

        /// <summary>
        /// Specify the desired MTU value to be neogotiated during the connection if it is supported by device.
        /// Please refer the device reference guide before changing this value.
        /// </summary>
        public virtual int? RequestedMtuSize { get { return null; } }
    }
}
