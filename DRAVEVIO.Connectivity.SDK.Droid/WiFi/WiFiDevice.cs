using Android.App;
using Android.Net.Wifi;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.WiFi.Contracts;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Droid.WiFi
{
    /// <summary>
    /// Encapsualtes WifiInfo (Android)
    /// </summary>
    public class WiFiDevice : IWiFiDevice
    {
        /// <summary>
        /// Name of connected network (ssid)
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Received signal strength indication
        /// </summary>
        public int Rssi { get; set; }
        /// <summary>
        /// Mac adress of connected network, only avalaible in ANDROID if the app is a device owner
        /// </summary>
        public string MacAddress { get; set; }

        /// <inheritdoc/>
        public Task<bool> IsConnectedAsync()
        {
            var wifiMgr = (WifiManager)Application.Context.GetSystemService(Application.WifiService);

            WifiInfo wifiInfo = wifiMgr.ConnectionInfo;

            // Name must hold the quoted SSID, as BuildDevice stores it. A null ConnectionInfo
            // always gives false because the supplicant check then fails.
            return Task.FromResult(wifiInfo?.SSID == Name && wifiInfo?.SupplicantState == SupplicantState.Completed);
        }
    }
}
