using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Ultra.Configurations
{
    /// <summary>
    /// This class represents the configuration needed by the device
    /// and its services in order to initialize from a generic object type.
    /// </summary>
    [RegisterDeviceConfig("SALTUltraDeviceType", typeof(SALTUltraConfig))]
    internal class SALTUltraConfig : SALTConfig
    {
        /// <summary>
        /// The device type of the device this configuration class represents.
        /// </summary>
        public override DeviceType DeviceType
        {
            get { return SALTUltraDeviceType.Instance; }
        }

        /// <summary>
        /// Matches the given device to the SALT Ultra device type based on its hardware type.
        /// </summary>
        /// <param name="discoveredDevice">The returned device from the discovery.</param>
        /// <returns>Truth value of whether the object type is matching the device type.</returns>
        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            // A non-BLE device becomes null through the "as" cast and is still passed on. The
            // lookup also runs before the base check, even when that check would fail.
            var hardwareType = ResolveHardwareType(discoveredDevice as IBleDevice);
            // Both the base match and the hardware type must hold. The string comparison is exact
            // and case-sensitive, so "ultra" does not match.
            return base.IsDeviceTypeMatching(discoveredDevice) && hardwareType == "Ultra";
        }
    }
}
