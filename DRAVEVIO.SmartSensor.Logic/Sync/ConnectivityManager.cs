/*
 * Turns the platform's connectivity events into a single "network became available" callback. Both
 * connectivity-changed and type-changed events go through HandleChange. HandleChange compares the
 * current state with the last one it saw and fires only when the state goes from offline to
 * online.
 */
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public class ConnectivityManager: IConnectivityManager
    {
        private readonly IConnectivity _connectivity;
        private NetworkAvailableEventHandler _callback;
        private bool _isPreviouslyConnected;

        public ConnectivityManager()
        {
            _connectivity = CrossConnectivity.Current;
            // Seeding the previous state means an app that starts online does not get a callback
            // until it has first gone offline.
            _isPreviouslyConnected = IsNetworkAvailable();

            _connectivity.ConnectivityChanged += OnConnectivityChanged;
            _connectivity.ConnectivityTypeChanged += OnConnectivityTypeChanged;
        }

        public bool IsNetworkAvailable() => CrossConnectivity.Current.IsConnected;

        /// <summary>
        /// Holds one listener; setting it again replaces the earlier one, and null silences
        /// notifications.
        /// </summary>
        public void SetNetworkAvailableListener(NetworkAvailableEventHandler callback)
        {
            _callback = callback;
        }

        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e) => HandleChange();

        private void OnConnectivityTypeChanged(object sender, ConnectivityTypeChangedEventArgs e) => HandleChange();

        /// <summary>
        /// A type change while still online, such as wifi to cellular, updates the state without
        /// firing. Only an offline-to-online transition invokes the callback.
        /// </summary>
        private void HandleChange()
        {
            bool isConnected = IsNetworkAvailable();
            if (isConnected && !_isPreviouslyConnected)
            {
                _callback?.Invoke();
            }
            _isPreviouslyConnected = isConnected;
        }
    }
}
