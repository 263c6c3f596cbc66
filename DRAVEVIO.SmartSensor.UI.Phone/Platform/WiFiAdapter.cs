using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.WiFi.Contracts;

namespace DRAVEVIO.SmartSensor.UI.Phone.Platform
{
    /// <summary>
    /// WiFi of this machine for the SDK: it joins no network itself; the device's web service (its address from the setting
    /// RestApiSettings.BaseAddress or the environment variable SMARTSENSOR_WIFI_DEVICE_ADDRESS) counts as joined when it answers.
    /// </summary>
    internal class WiFiAdapter : IWiFiAdapter
    {
        public const string DeviceAddressVariable = "SMARTSENSOR_WIFI_DEVICE_ADDRESS";
        private static readonly TimeSpan ConnectionTimeout = TimeSpan.FromSeconds(5);

        public async Task<IWiFiDevice> ConnectToNetworkAsync(string ssid, string password)
        {
            var address = RestApiSettings.BaseAddress ?? Environment.GetEnvironmentVariable(DeviceAddressVariable);
            if (string.IsNullOrEmpty(address) || !await IsReachableAsync(new Uri(address)))
                return null;

            RestApiSettings.BaseAddress = address;
            return new WiFiDevice(ssid, new Uri(address));
        }

        public Task<bool> DisconnectFromNetworkAsync(string ssid)
        {
            return Task.FromResult(true);
        }

        internal static async Task<bool> IsReachableAsync(Uri address)
        {
            using (var client = new TcpClient())
            {
                try
                {
                    var connect = client.ConnectAsync(address.Host, address.Port);
                    return await Task.WhenAny(connect, Task.Delay(ConnectionTimeout)) == connect && client.Connected;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// The joined network of a device (its ssid) and the address its web service answers on.
    /// </summary>
    internal class WiFiDevice : IWiFiDevice
    {
        private readonly Uri _address;

        public WiFiDevice(string name, Uri address)
        {
            Name = name;
            _address = address;
        }

        public string Name { get; }

        public Task<bool> IsConnectedAsync()
        {
            return WiFiAdapter.IsReachableAsync(_address);
        }
    }
}
