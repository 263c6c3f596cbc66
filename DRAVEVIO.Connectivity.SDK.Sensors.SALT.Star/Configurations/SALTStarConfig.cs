/*
 * Registers the Star variant of the SALT configuration under "SALTStarDeviceType" and narrows
 * discovery matching to Star hardware.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Configurations
{
    [RegisterDeviceConfig("SALTStarDeviceType", typeof(SALTStarConfig))]
    internal class SALTStarConfig : SALTConfig
    {
        public override DeviceType DeviceType => SALTStarDeviceType.Instance;
        
        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var hardwareType = ResolveHardwareType(discoveredDevice as IBleDevice);
            // Both checks must pass: the base SALT match and an exact, case-sensitive "Star"
            // hardware type.
            return base.IsDeviceTypeMatching(discoveredDevice) && hardwareType == "Star";
        }
    }
}
