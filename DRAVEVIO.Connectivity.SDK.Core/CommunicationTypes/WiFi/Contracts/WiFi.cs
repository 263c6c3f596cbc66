using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.WiFi.Contracts
{
    public interface IWiFiDevice
    {
        Task<bool> IsConnectedAsync();
    }

    /// <summary>
    /// Connecting returns a device handle; disconnecting names the network by SSID only.
    /// </summary>
    public interface IWiFiAdapter
    {
        Task<IWiFiDevice> ConnectToNetworkAsync(string ssid, string password);

        Task<bool> DisconnectFromNetworkAsync(string ssid);
    }
}
