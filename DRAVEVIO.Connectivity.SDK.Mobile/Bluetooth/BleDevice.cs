/*
 * Wraps a Plugin.BLE device behind the SDK device contract. It reads identity, signal strength and
 * state directly, and maps services and advertisement records into SDK types through PluginMapper.
 * The wrapped plugin device is also exposed internally so the mapper can unwrap a BleDevice back
 * to it.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Mobile.Utils;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using BleInterfaces = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using BleArgs = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using System.Threading.Tasks;
using System.Threading;
using Args = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;

namespace DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth
{
    internal class BleDevice : BleInterfaces.IBleDevice
    {
        private readonly IDevice _device;

        public BleDevice(IDevice device)
        {
            _device = device;
        }

        public Guid Id => _device.Id;

        public string Name => _device.Name;

        public int Rssi => _device.Rssi;

        public object NativeDevice => _device.NativeDevice;
        /// <summary>
        /// The state enum is cast by numeric value, so the SDK and plugin enums must stay aligned.
        /// </summary>
        public BleArgs.BleDeviceState State =>(BleArgs.BleDeviceState)_device.State;
        /// <summary>
        /// Read by PluginMapper's BleDevice-to-IDevice conversion, which the adapter's disconnect
        /// depends on.
        /// </summary>
        internal IDevice PluginDevice => _device;

        public IList<BleArgs.BleAdvertisementRecord> AdvertisementRecords => PluginMapper.Map<IList<BleArgs.BleAdvertisementRecord>>(_device.AdvertisementRecords);

        public async Task<IBleService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A plugin exception whose message contains "disconnected" surfaces as
            // DeviceConnectionException.
            IService service = await _device.GetServiceAsync(id, cancellationToken).InvokePluginTaskAsync();
            return PluginMapper.Map<IBleService>(service);
        }

        public async Task<IList<IBleService>> GetServicesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var services = await _device.GetServicesAsync(cancellationToken).InvokePluginTaskAsync();
            return PluginMapper.Map<IList<IBleService>>(services);
        }

        public async Task<int> RequestMtuAsync(int requestValue)
        {
            // Awaited directly without InvokePluginTaskAsync, so plugin exceptions reach the
            // caller unchanged.
            return await _device.RequestMtuAsync(requestValue);
        }
    }
}
