/*
 * Looks up a DeviceType's DeviceConfig through ConfigResolver and makes public only the
 * communication type from that config, which ScannerManager uses to group device types by the
 * scanner that serves them.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    public static class DeviceTypeExtensions
    {
        internal static DeviceConfig GetConfig(this DeviceType deviceType)
        {
            return ConfigResolver.GetDeviceConfig(deviceType);
        }

        public static CommunicationType GetCommunicationType(this DeviceType deviceType)
        {
            return deviceType.GetConfig().CommunicationType;
        }
    }
}
