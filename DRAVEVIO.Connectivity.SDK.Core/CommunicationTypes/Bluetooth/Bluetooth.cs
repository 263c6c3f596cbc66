using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth
{
    public delegate Task<bool> OnDataReceivedHandler(byte[] data);

    /// <summary>
    /// BLE connection that also keeps how many bytes one write may carry.
    /// </summary>
    internal class BluetoothDeviceConnection : DeviceConnectionBase<IBleDevice>
    {
        public BluetoothDeviceConnection(Device device, IBleDevice bleDevice, int connectionMtu) : base(device, bleDevice)
        {
            ConnectionMTU = connectionMtu;
        }

        /// <summary>
        /// Largest payload of one write (negotiated MTU less the ATT header)
        /// </summary>
        public int ConnectionMTU { get; }

        public override Task<bool> IsActiveAsync()
        {
            // With no underlying device this reports inactive rather than throwing.
            return Task.FromResult(Connection?.State == BleDeviceState.Connected);
        }
    }

    internal class BluetoothConnector : IConnector
    {
        /// <summary>
        /// 23 bytes is the default BLE ATT MTU and 3 bytes its header, so without negotiation a
        /// write carries 23 - 3 = 20 bytes.
        /// </summary>
        private const int DefaultMtuSize = 23;
        private const int AttHeaderSize = 3;

        private readonly IBleAdapter _adapter;
        private IConnectionListener _listener;

        public BluetoothConnector()
        {
            _adapter = ConnectivityCoreSdk.Container.Resolve<IBleManager>().Adapter;
        }

        public TimeSpan ConnectionTimeout { get; set; }

        public async Task<IDeviceConnection> OpenConnectionAsync(Device device, bool pairWithDevice)
        {
            IBleDevice bleDevice = null;
            try
            {
                // The connect attempt is cancelled once ConnectionTimeout elapses.
                using (var cancellation = new CancellationTokenSource(ConnectionTimeout))
                {
                    bleDevice = await _adapter.ConnectToDeviceAsync(device.Id, cancellation.Token);
                }
            }
            catch (Exception exception)
            {
                // Errors are only logged; the caller learns of the failure through the listener
                // and the null result.
                LogUtils.Log($"Connection to {device.Name} failed: {exception.Message}", LogLevel.Error);
            }

            if (bleDevice == null)
            {
                _listener?.OnDeviceConnectionFailed(device);
                return null;
            }

            // With no size from the platform the default is kept unnegotiated; otherwise the size
            // the device grants is used, e.g. 185 granted gives 182 bytes per write.
            var mtu = DefaultMtuSize;
            var requestedMtu = ConnectivityCoreSdk.PlatformServices.ResolveMtuSize(device.DeviceType);
            if (requestedMtu.HasValue) mtu = await bleDevice.RequestMtuAsync(requestedMtu.Value);

            var connection = new BluetoothDeviceConnection(device, bleDevice, mtu - AttHeaderSize);
            _listener?.OnDeviceConnected(device, connection);
            return connection;
        }

        public async Task<bool> CloseConnectionAsync(Device device)
        {
            // A device not among the connected ones, or a null list, gives false and no listener
            // call.
            var bleDevice = _adapter.ConnectedDevices?.FirstOrDefault(d => d.Id == device.Id);
            if (bleDevice == null) return false;

            await _adapter.DisconnectDeviceAsync(bleDevice);
            _listener?.OnDeviceDisconnected(device);
            return true;
        }

        public void SetConnectorListener(IConnectionListener listener)
        {
            _listener = listener;
        }
    }

    [RegisterCommunicationConfig("BluetoothLE", typeof(BluetoothCommunicationConfig))]
    internal class BluetoothCommunicationConfig : CommunicationConfig
    {
        public override CommunicationType Type => CommunicationType.BluetoothLE;

        public override IScanner ResolveScanner() => new BluetoothScanner();

        public override IConnector ResolveConnector() => new BluetoothConnector();

        public override ITransporter ResolveTransporter(IDeviceConnection connection) => new BluetoothTransporter((BluetoothDeviceConnection)connection);
    }
}
