/*
 * Connects the device to a WPA2 Wi-Fi network by SSID and password, and disconnects from it. On
 * API 29 and later it uses a network request; on older versions it uses a WifiManager
 * configuration. ConnectToNetworkAsync drops any earlier callback and builds a new one, then runs
 * the version-specific connect. It then polls ConnectionInfo until the SSID matches and the
 * supplicant state is completed, and finally wraps the connection info in a WiFiDevice. The shared
 * callback binds the process to the network that becomes available and completes the pending
 * TaskCompletionSource; unregistering the callback also unbinds the process.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.WiFi.Contracts;
using DRAVEVIO.Connectivity.SDK.Droid.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Droid.WiFi
{
    /// <summary>
    /// Android implementation of <seealso cref="IWiFiAdapter"/>
    /// </summary>
    internal class WiFiAdapter : IWiFiAdapter
    {
        /// <summary>
        /// Bounds the polling in IsConnectionEstablishedAsync: one initial delay plus up to 10
        /// checks spaced by ConnectionDelayMs, so a check that never matches returns false after
        /// about 11 seconds.
        /// </summary>
        private const int ConnectionCheckRetryCount = 10;
        private const int ConnectionDelayMs = 1000;
        /// <summary>
        /// Timeout handed to RequestNetwork; if no matching network appears within 60 seconds,
        /// Android reports the request as unavailable.
        /// </summary>
        private const int ConnectionTimeoutMsAfterAPI29 = 60000;

        private readonly ConnectivityManager _connectivityManager;
        private readonly WifiManager _wifiManager;
        /// <summary>
        /// Only one callback is kept at a time; it is replaced on each connect and cleared by
        /// UnregisterNetworkCallback.
        /// </summary>
        private WifiNetworkCallback _networkCallback;
        /// <summary>
        /// Completed by the callback handlers; ConnectAfterAPI29Async creates a fresh one for each
        /// attempt and awaits it.
        /// </summary>
        private TaskCompletionSource<bool> _connectingTcs;

        public WiFiAdapter()
        {
            _connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Application.ConnectivityService);
            _wifiManager = (WifiManager)Application.Context.GetSystemService(Application.WifiService);
        }

        /// <inheritdoc/>
        public async Task<IWiFiDevice> ConnectToNetworkAsync(string ssid, string password)
        {
            try
            {
                // With Wi-Fi off, no attempt is made and the caller gets null, the same result as
                // a failed connection.
                if (!_wifiManager.IsWifiEnabled)
                {
                    return null;
                }

                // Releases the previous callback and its process binding before registering a new
                // one, so repeated connects do not stack callbacks.
                UnregisterNetworkCallback();
                _networkCallback = BuildNetworkCallback();

                var isConnected = Build.VERSION.SdkInt >= BuildVersionCodes.Q
                    ? await ConnectAfterAPI29Async(ssid, password)
                    : await ConnectBeforeAPI29Async(ssid, password);

                // On API 29 and later, true means the callback saw the network. The older path
                // always returns true, so this poll is what confirms the connection there.
                if (isConnected)
                {
                    isConnected = await IsConnectionEstablishedAsync(ssid);
                }

                return isConnected ? BuildDevice() : null;
            }
            catch (Exception ex)
            {
                LogUtils.Log(ex.ToString(), LogLevel.Error);
                return null;
            }
        }

        /// <inheritdoc/>
        public Task<bool> DisconnectFromNetworkAsync(string ssid)
        {
            try
            {
                if (!_wifiManager.IsWifiEnabled)
                {
                    return Task.FromResult(false);
                }

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
                {
                    DisonnectAfterAPI29();
                }
                else
                {
                    DisconnectBeforeAPI29(ssid);
                }

                // Reports true once the steps have run, including on the older path when no
                // configured network matched the SSID.
                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                LogUtils.Log(ex.ToString(), LogLevel.Error);
                return Task.FromResult(false);
            }
        }

        //https://developer.android.com/reference/android/net/wifi/WifiNetworkSuggestion.Builder#buildNetworkSuggestion()
        private async Task<bool> ConnectAfterAPI29Async(string ssid, string password)
        {
            _connectingTcs = new TaskCompletionSource<bool>();

            var networkSpecifier = new WifiNetworkSpecifier.Builder()
                .SetSsid(ssid)
                .SetWpa2Passphrase(password)
                .Build();
            // Dropping the Internet capability lets a Wi-Fi network without internet access
            // satisfy the request.
            var request = new NetworkRequest.Builder()
                .AddTransportType(TransportType.Wifi)
                .RemoveCapability(NetCapability.Internet)
                .SetNetworkSpecifier(networkSpecifier)
                .Build();

            _connectivityManager.RequestNetwork(request, _networkCallback, ConnectionTimeoutMsAfterAPI29);

            // Resolves only when a handler sets a result: true once the network is available,
            // false once it is unavailable.
            return await _connectingTcs.Task;
        }

        private void DisonnectAfterAPI29()
        {
            //wir können das WLAN nicht disconnecten auf API 29, d.h. wir müssen uns weiterhin auf dem WLAN des Roboter ein bisschen "zuwider" verhalten
            UnregisterNetworkCallback();
        }

        //https://stackoverflow.com/questions/8818290/how-do-i-connect-to-a-specific-wi-fi-network-in-android-programmatically
        //https://stackoverflow.com/questions/3124885/android-wifimanager-enablenetwork
        private async Task<bool> ConnectBeforeAPI29Async(string ssid, string password)
        {
            var networkId = ConfigureNetwork(ssid, password);

            // Order matters: the current connection is dropped and the callback registered, then
            // one second passes before EnableNetwork with true, which disables the other
            // configured networks, and Reconnect starts the association.
            _wifiManager.Disconnect();
            var request = new NetworkRequest.Builder()
                .AddTransportType(TransportType.Wifi)
                .Build();
            _connectivityManager.RegisterNetworkCallback(request, _networkCallback);
            await Task.Delay(ConnectionDelayMs);
            _wifiManager.EnableNetwork(networkId, true);
            _wifiManager.Reconnect();

            return true;
        }

        private void DisconnectBeforeAPI29(string ssid)
        {
            // Matches the quoted form Android stores; for example, the target Lab finds a
            // configuration whose Ssid is "Lab" in quotes.
            var ssidFromOS = _wifiManager.ConfiguredNetworks.FirstOrDefault((n) => EqualsSsid(n.Ssid, ssid));

            if (ssidFromOS != null)
            {
                _wifiManager.Disconnect();
                _wifiManager.DisableNetwork(ssidFromOS.NetworkId);
                // The configuration is removed, not only disabled, so a later connect has
                // ConfigureNetwork add it again with the password given then.
                _wifiManager.RemoveNetwork(ssidFromOS.NetworkId);
                _wifiManager.Reconnect();

                UnregisterNetworkCallback();
            }
        }

        private int ConfigureNetwork(string ssid, string password)
        {
            // An existing configuration is reused with the key it already holds; the password
            // argument is only used when a new one is added.
            var ssidFromOS = _wifiManager.ConfiguredNetworks.FirstOrDefault((n) => EqualsSsid(n.Ssid, ssid));

            if (ssidFromOS == null)
            {
                // Android expects the SSID and WPA passphrase wrapped in double quotes, the same
                // form EqualsSsid compares against.
                var conf = new WifiConfiguration
                {
                    Ssid = "\"" + ssid + "\"",
                    PreSharedKey = "\"" + password + "\""
                };

                return _wifiManager.AddNetwork(conf);
            }

            return ssidFromOS.NetworkId;
        }

        private IWiFiDevice BuildDevice()
        {
            // Name keeps the SSID exactly as Android returns it, which WiFiDevice.IsConnectedAsync
            // later compares with ConnectionInfo.SSID.
            var info = _wifiManager.ConnectionInfo;

            if (info != null)
            {
                return new WiFiDevice()
                {
                    Name = info.SSID,
                    Rssi = info.Rssi,
                    MacAddress = info.MacAddress
                };
            }

            return null;
        }

        private WifiNetworkCallback BuildNetworkCallback()
        {
            return new WifiNetworkCallback()
            {
                NetworkAvailable = (network) =>
                {
                    // Routes this process's traffic over the network that just became available.
                    SetNetworkOfProcess(network);
                    // TrySetResult leaves an already completed task unchanged, so later
                    // availability events do not throw.
                    _connectingTcs?.TrySetResult(true);
                },
                NetworkUnavailable = () =>
                {
                    UnregisterNetworkCallback();
                    _connectingTcs?.TrySetResult(false);
                }
            };
        }

        private void UnregisterNetworkCallback()
        {
            if (_networkCallback != null)
            {
                _connectivityManager.UnregisterNetworkCallback(_networkCallback);
                _networkCallback = null;
                // Passing null clears the process binding set when the network became available.
                SetNetworkOfProcess(null);
            }
        }

        private async Task<bool> IsConnectionEstablishedAsync(string ssid)
        {
            await Task.Delay(ConnectionDelayMs);

            for (int i = 0; i < ConnectionCheckRetryCount; i++)
            {
                var wifiInfo = _wifiManager.ConnectionInfo;

                // Both conditions must hold. For ssid Lab, the OS must report "Lab" in quotes with
                // state Completed; a match still waits one more second before returning true.
                if (EqualsSsid(wifiInfo.SSID, ssid) && wifiInfo.SupplicantState == SupplicantState.Completed)
                {
                    await Task.Delay(ConnectionDelayMs);

                    return true;
                }

                await Task.Delay(ConnectionDelayMs);
            }

            return false;
        }

        private void SetNetworkOfProcess(Android.Net.Network network)
        {
            // BindProcessToNetwork exists from API 23; older versions fall back to the static
            // SetProcessDefaultNetwork, and null unbinds in both cases.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                _connectivityManager.BindProcessToNetwork(network);
            }
            else
            {
                ConnectivityManager.SetProcessDefaultNetwork(network);
            }
        }

        // Android Q API29 returns string with "\"" as prefix and suffix
        private bool EqualsSsid(string ssidFromOS, string ssidTarget)
        {
            // Example: an OS value of "Home" in quotes equals target Home, while an unquoted Home
            // from the OS does not match.
            return ssidFromOS == ("\"" + ssidTarget + "\"");
        }
    }
}
