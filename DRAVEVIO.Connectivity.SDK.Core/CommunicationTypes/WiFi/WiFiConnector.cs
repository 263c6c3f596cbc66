/*
 * Opens and closes WiFi device connections by joining or leaving the network named after the
 * device, through an adapter taken from the SDK container. Each outcome is reported to the
 * listener set by SetConnectorListener, and dropped if none is set. A successful join wraps the
 * adapter's device in a WiFiDeviceConnection.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.WiFi.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using Autofac;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.WiFi
{
    internal class WiFiConnector : IConnector
    {
        private readonly IWiFiAdapter _wifiAdapter;
        private IConnectionListener _listener;

        public WiFiConnector()
        {
            // The adapter is resolved once here, so IWiFiAdapter must be registered in the
            // container before any connector is created.
            _wifiAdapter = ConnectivityCoreSdk.Container.Resolve<IWiFiAdapter>();
        }

        public async Task<IDeviceConnection> OpenConnectionAsync(Device device, bool pairWithDevice) // no pairing is required for WiFi communication
        {
            // The device name is used as the network name and ConnectionPasskey as its key;
            // pairWithDevice has no effect.
            var wifiDevice = await _wifiAdapter.ConnectToNetworkAsync(device.Name, device.ConnectionPasskey);
            if (wifiDevice != null)
            {
                var connection = new WiFiDeviceConnection(device, wifiDevice);
                DispatchConnected(device, connection);
                return connection;
            }

            // A null result from the adapter counts as a failure: the listener is told and null is
            // returned instead of throwing.
            DispatchConnectionFailed(device);
            return null;
        }

        public async Task<bool> CloseConnectionAsync(Device device)
        {
            var result = await _wifiAdapter.DisconnectFromNetworkAsync(device.Name);
            // The listener hears of a disconnect only when the adapter reports success.
            if (result) DispatchDisconnected(device);
            return result;
        }

        public void SetConnectorListener(IConnectionListener listener)
        {
            this._listener = listener;
        }

        private void DispatchConnected(Device device, IDeviceConnection connection)
        {
            _listener?.OnDeviceConnected(device, connection);
        }

        private void DispatchDisconnected(Device device)
        {
            _listener?.OnDeviceDisconnected(device);
        }

        private void DispatchConnectionFailed(Device device)
        {
            _listener?.OnDeviceConnectionFailed(device);
        }

        public TimeSpan ConnectionTimeout { get; set; }
    }
}
