/*
 * Opens, caches, closes and watches device connections. It keeps one connector for each
 * communication type, created on first use and wired to this manager as listener and to the
 * current timeout. A connection is cached per device only when it was opened with pairing, so only
 * those connections are reused, disposed on close, and closed by CloseAllConnectionsAsync. The
 * connectors call back into the IConnectionListener methods, and this manager relays those events
 * to the listeners registered for that device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
    internal class ConnectionManager : IConnectionManager, IConnectionListener, IListener
    {
        /// <summary>
        /// Filled only by ResolveConnector. The ConnectionTimeout setter therefore reaches only the
        /// connectors created so far, and later ones copy the timeout when they are created.
        /// </summary>
        private readonly Dictionary<CommunicationType, IConnector> _connectors;

        /// <summary>
        /// A device's entry is removed once its last listener goes, so an entry never holds an
        /// empty list for long.
        /// </summary>
        private readonly Dictionary<Device, List<IConnectionListener>> _connectionListeners;

        /// <summary>
        /// Holds only connections opened with pairing. IsConnectedAsync, DisposeConnection and
        /// CloseAllConnectionsAsync see nothing else.
        /// </summary>
        private readonly Dictionary<Device, IDeviceConnection> _connections;

        private System.TimeSpan _connectionTimeout;

        public ConnectionManager()
        {
            _connectors = new Dictionary<CommunicationType, IConnector>();

            _connectionListeners = new Dictionary<Device, List<IConnectionListener>>();

            _connections = new Dictionary<Device, IDeviceConnection>();

            // Goes through the setter, but _connectors is still empty here, so only the field is
            // set.
            ConnectionTimeout = System.TimeSpan.FromSeconds(30);
        }

        /// <summary>
        /// A null pairWithDevice falls back to the device type's IsPairingRequiredToCommunicate. A
        /// cached connection that is still active is returned as is and the argument is ignored.
        /// </summary>
        public async Task<IDeviceConnection> GetConnectionAsync(Device device, bool? pairWithDevice)
        {
            bool connected = await this.IsConnectedAsync(device);
            if (!connected)
            {
                // wait for 1 second to be sure that the device is freeup on this platform
                await Task.Delay(1000); // 1000 milliseconds = 1 seconds

                // Resolved after the delay, and the resolved value is kept in the nullable for the
                // two uses below.
                if (!pairWithDevice.HasValue) pairWithDevice = device.DeviceType.GetConfig().IsPairingRequiredToCommunicate;

                var connector = ResolveConnector(device);
                var connection = await connector.OpenConnectionAsync(device, pairWithDevice.Value);
                // An unpaired connection is returned but not stored. Each call for that device
                // therefore goes through the delay and opens a new connection.
                if (connection != null && pairWithDevice.Value) _connections[device] = connection;

                return connection;
            }

            // Reached only when the device is cached and IsActiveAsync returned true, so the
            // indexer cannot miss.
            return _connections[device];
        }

        public async Task<bool> CloseConnectionAsync(Device device)
        {
            // Checked before DisposeConnection, because disposing removes the entry and
            // IsConnectedAsync would then always report false.
            var isConnected = await IsConnectedAsync(device);
            DisposeConnection(device);

            // The connector is asked to close only for a cached, active connection. A cached but
            // inactive one is still disposed and removed, and false is returned.
            if (isConnected)
            {
                var connector = ResolveConnector(device);
                return await connector.CloseConnectionAsync(device);
            }

            return false;
        }

        public async Task CloseAllConnectionsAsync()
        {
            // Copies the keys first, because CloseConnectionAsync removes entries from
            // _connections, and changing a Dictionary while enumerating it throws.
            foreach (var device in _connections.Keys.ToList())
            {
                await CloseConnectionAsync(device);
            }
        }

        public void AddConnectionListener(Device device, IConnectionListener listener)
        {
            if (!_connectionListeners.ContainsKey(device)) _connectionListeners.Add(device, new List<IConnectionListener>());
            // Adding the same listener twice for a device leaves one entry.
            if (!_connectionListeners[device].Contains(listener)) _connectionListeners[device].Add(listener);
        }

        /// <summary>
        /// A null listener clears every listener of the device. A null or unknown device does
        /// nothing.
        /// </summary>
        public void RemoveConnectionListener(Device device, IConnectionListener listener = null)
        {
            if (device != null && _connectionListeners.ContainsKey(device))
            {
                if (listener == null) _connectionListeners[device].Clear();
                else _connectionListeners[device].Remove(listener);
                if (!_connectionListeners[device].Any()) _connectionListeners.Remove(device);
            }
        }

        public TimeSpan ConnectionTimeout
        {
            get => _connectionTimeout;
            // Setting the timeout also updates every connector already created, so the timeout
            // applies to them as well as to connectors resolved later.
            set
            {
                _connectionTimeout = value;
                // update timeout on all connectors
                foreach (var connector in _connectors.Values) connector.ConnectionTimeout = _connectionTimeout;
            }
        }

        /// <summary>
        /// Called by the connectors after SetConnectorListener(this). DispatchEvents ignores
        /// devices with no listeners and swallows listener exceptions.
        /// </summary>
        public void OnDeviceConnected(Device device, IDeviceConnection connection)
        {
            _connectionListeners.DispatchEvents(device, p => p.OnDeviceConnected(device, connection));
        }

        public void OnDeviceDisconnected(Device device)
        {
            _connectionListeners.DispatchEvents(device, p => p.OnDeviceDisconnected(device));
        }

        public void OnDeviceConnectionFailed(Device device)
        {
            _connectionListeners.DispatchEvents(device, p => p.OnDeviceConnectionFailed(device));
        }

        /// <summary>
        /// Disposes before removing, so the entry is gone even though the connection object is only
        /// disposed.
        /// </summary>
        private void DisposeConnection(Device device)
        {
            if (_connections.ContainsKey(device))
            {
                var connection = _connections[device];
                connection.Dispose();

                _connections.Remove(device);
            }
        }

        /// <summary>
        /// Creates at most one connector per communication type. Connectors of different device
        /// types that share a type share one connector and one timeout.
        /// </summary>
        private IConnector ResolveConnector(Device device)
        {
            var commType = device.DeviceType.GetCommunicationType();
            if (!_connectors.ContainsKey(commType))
            {
                var connector = commType.GetConfig().ResolveConnector();
                connector.SetConnectorListener(this);
                connector.ConnectionTimeout = ConnectionTimeout;

                _connectors.Add(commType, connector);
            }

            return _connectors[commType];
        }

        /// <summary>
        /// Returns false when nothing is cached, without calling IsActiveAsync.
        /// </summary>
        private async Task<bool> IsConnectedAsync(Device device)
        {
            var connected = _connections.ContainsKey(device);
            if (connected) connected = await _connections[device].IsActiveAsync();
            return connected;
        }
    }
}
