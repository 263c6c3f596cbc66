/*
 * Wraps a WiFi device in the shared device connection base, and reports the connection as active
 * exactly when the wrapped device says it is still connected.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.WiFi.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.WiFi
{
    internal class WiFiDeviceConnection : DeviceConnectionBase<IWiFiDevice>
    {
        public WiFiDeviceConnection(Device device, IWiFiDevice wifiDevice) : base(device, wifiDevice)
        {
        }

        public override async Task<bool> IsActiveAsync()
        {
            return await Connection.IsConnectedAsync();
        }
    }
}
