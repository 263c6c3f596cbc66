/*
 * Carries reads, writes and notification subscriptions to the GATT characteristics of one
 * connected Bluetooth LE device, addressed by service and characteristic ids. Each read, write and
 * listen call goes through GetCharacteristicWithCacheAsync. It looks up the service and then the
 * characteristic on the connection, keeps what it finds in per-id dictionaries, and throws a
 * connection exception when the characteristic cannot be found. Listening keeps one value-updated
 * handler per characteristic and a separate record of whether device updates were started. This
 * lets handlers be swapped without restarting updates and, with KeepListening, lets updates
 * outlive the handler. GetBluetoothAddressesAsync enumerates and caches the service and
 * characteristic pairs the connection exposes.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth
{
    internal class BluetoothTransporter : ITransporter
    {
        private readonly Dictionary<Guid, IBleService> _services;
        /// <summary>
        /// Keyed by characteristic id alone, so the service id of an address only matters for the
        /// first lookup of that characteristic.
        /// </summary>
        private readonly Dictionary<Guid, IBleCharacteristic> _characteristics;
        /// <summary>
        /// Holds the one handler currently attached per characteristic, kept so that the same
        /// delegate instance can later be removed.
        /// </summary>
        private readonly Dictionary<Guid, EventHandler<BleCharacteristicUpdatedEventArgs>> _valueUpdatedEvents;
        /// <summary>
        /// True once updates were started for a characteristic and not yet stopped; it is kept
        /// apart from the handler so updates can continue with no handler attached.
        /// </summary>
        private readonly Dictionary<Guid, bool> _isListeningDict;
        private readonly List<BluetoothAddress> _bluetoothAddresses;

        public IDeviceConnection DeviceConnection => _deviceConnection;

        public int ConnectionMTU => _deviceConnection.ConnectionMTU;

        private readonly BluetoothDeviceConnection _deviceConnection;
        

        /// <summary>
        /// When true, StopListenCharacteristicAsync detaches the handler but leaves device updates
        /// running unless forceStop is passed.
        /// </summary>
        public bool KeepListening { get; set; }

        public BluetoothTransporter(BluetoothDeviceConnection deviceConnection)
        {
            _deviceConnection = deviceConnection;
            _services = new Dictionary<Guid, IBleService>();
            _characteristics = new Dictionary<Guid, IBleCharacteristic>();
            _valueUpdatedEvents = new Dictionary<Guid, EventHandler<BleCharacteristicUpdatedEventArgs>>();
            _isListeningDict = new Dictionary<Guid, bool>();
            _bluetoothAddresses = new List<BluetoothAddress>();
        }

        public async Task<bool> ReadFromCharacteristicAsync(
            BluetoothAddress address,
            OnDataReceivedHandler onDataReceived)
        {
            var characteristic = await GetCharacteristicWithCacheAsync(address);

            // A characteristic without read support yields false with no exception, while a
            // characteristic that cannot be found throws from the lookup above.
            if (characteristic.CanRead)
            {
                var data = await characteristic.ReadSafeAsync();
                LogUtils.Log("Data", data, LogLevel.Debug);
                // The returned task completes only after the callback has finished with the data.
                if (onDataReceived != null)
                    await onDataReceived(data);
                return true;
            }

            LogUtils.Log("Permission denied", LogLevel.Error);
            return false;
        }

        public async Task<bool> WriteToCharacteristicAsync(BluetoothAddress address, byte[] data)
        {
            // Checked before any lookup: with an MTU of 20, a 23-byte payload returns false
            // without touching the device.
            if (data.Length > _deviceConnection.ConnectionMTU)
            {
                LogUtils.Log($"Data size bigger than MTU. Expected: {_deviceConnection.ConnectionMTU} Got: {data.Length}", LogLevel.Error);
                return false;
            }
            var characteristic = await GetCharacteristicWithCacheAsync(address);

            if (characteristic.CanWrite)
            {
                LogUtils.Log("Data", data, LogLevel.Debug);
                return await characteristic.WriteSafeAsync(data);
            }

            LogUtils.Log("Permission denied", LogLevel.Error);
            return false;
        }

        public async Task StartListenCharacteristicAsync(BluetoothAddress address, OnDataReceivedHandler onDataReceived, TimeSpan? timeout = null)
        {
            var characteristic = await GetCharacteristicWithCacheAsync(address);

            // Detaching the previous handler first keeps a single callback per characteristic, so
            // calling this again replaces the callback rather than adding a second one.
            RemoveCharacteristicValueUpdatedEvent(characteristic, address.CharacteristicId);

            // An async lambda used as an event handler: the event source does not wait for
            // onDataReceived, and the value is passed on as it is, possibly null.
            _valueUpdatedEvents[address.CharacteristicId] = async (s, e) =>
            {
                LogUtils.Log("Data from: " + DeviceConnection?.Device?.Name + " value:", e?.Characteristic?.Value, LogLevel.Debug);
                if (onDataReceived != null)
                    await onDataReceived(e?.Characteristic?.Value);
            };

            characteristic.AddValueUpdatedSafe(_valueUpdatedEvents[address.CharacteristicId], timeout);

            bool isListening = _isListeningDict.TryGetValue(address.CharacteristicId, out var r)
                ? r
                : false;

            // Updates are started only once per characteristic; a repeated call just swaps the
            // handler while updates are already on.
            if (!isListening)
            {
                await characteristic.StartUpdatesSafeAsync();
                _isListeningDict[address.CharacteristicId] = true;
                LogUtils.Log($"StartUpdates for CH {address.CharacteristicId}", LogLevel.Debug);
            }

        }

        public async Task StopListenCharacteristicAsync(BluetoothAddress address, bool forceStop = false)
        {
            // Does nothing for a characteristic that has no attached handler.
            if (_valueUpdatedEvents.ContainsKey(address.CharacteristicId))
            {
                var characteristic = await GetCharacteristicWithCacheAsync(address);
                RemoveCharacteristicValueUpdatedEvent(characteristic, address.CharacteristicId);

                bool isListening = _isListeningDict.TryGetValue(address.CharacteristicId, out var value)
                    ? value
                    : false;
                // Example: with KeepListening true and forceStop false, the handler is removed but
                // updates stay on and the characteristic still counts as listening, so a later
                // start does not start them again.
                if (isListening && (forceStop || !KeepListening))
                {
                    await characteristic.StopUpdatesSafeAsync();
                    _isListeningDict[address.CharacteristicId] = false;
                    LogUtils.Log($"StopUpdates for CH {address.CharacteristicId}", LogLevel.Debug);
                }
            }
        }

        public async Task<IEnumerable<BluetoothAddress>> GetBluetoothAddressesAsync()
        {
            // Filled on the first call only. An empty result from the device leaves the list
            // empty, so the next call enumerates again. The returned object is the internal list
            // itself.
            if (!_bluetoothAddresses.Any())
            {
                var serviceList = await _deviceConnection.Connection.GetServicesSafeAsync();

                foreach (var service in serviceList)
                {
                    var characteristicList = await service.GetCharacteristicsSafeAsync();
                    // Each address takes its ids from the characteristic and the characteristic's
                    // own service.
                    _bluetoothAddresses.AddRange(characteristicList.Select(c => new BluetoothAddress(c.Service.Id, c.Id)));
                }
            }

            return _bluetoothAddresses;
        }


        #region Support Methods
        /// <summary>
        /// Uses the stored delegate so that the exact handler instance added earlier is the one
        /// removed.
        /// </summary>
        private void RemoveCharacteristicValueUpdatedEvent(IBleCharacteristic characteristic, Guid characteristicId)
        {
            if (_valueUpdatedEvents.ContainsKey(characteristicId))
            {
                characteristic.RemoveValueUpdatedSafe(_valueUpdatedEvents[characteristicId]);
                _valueUpdatedEvents.Remove(characteristicId);
            }
        }
        private async Task<IBleCharacteristic> GetCharacteristicWithCacheAsync(BluetoothAddress address)
        {
            // Resolved on every call, even when the characteristic is already cached; a null
            // service skips the lookup, but a characteristic cached earlier is still returned.
            var serviceToCache = await GetServiceWithCacheAsync(address.ServiceId);
            if (serviceToCache != null)
            {
                if (!_characteristics.ContainsKey(address.CharacteristicId))
                {
                    var characteristicById = await serviceToCache.GetCharacteristicSafeAsync(address.CharacteristicId);
                    if(characteristicById != null)
                        _characteristics[address.CharacteristicId] = characteristicById;
                }
            }

            // Reached when the service or characteristic was not found and nothing was cached
            // before, so callers get an exception rather than null.
            if (!_characteristics.ContainsKey(address.CharacteristicId))
            {
                var device = _deviceConnection.Device;
                throw new DeviceConnectionException(device.Id, device.Name, "Connection lost");
            }

            return _characteristics.ContainsKey(address.CharacteristicId)
                ? _characteristics[address.CharacteristicId]
                : null;
        }

        private async Task<IBleService> GetServiceWithCacheAsync(Guid serviceId)
        {
            if (!_services.ContainsKey(serviceId))
            {
                var service = await _deviceConnection.Connection.GetServiceSafeAsync(serviceId);
                // Null results are not cached, so a missing service is requested again on the next
                // call.
                if (service != null) _services[serviceId] = service;
            }

            return _services.ContainsKey(serviceId)
                ? _services[serviceId]
                : null;
        }
        #endregion
    }

    /// <summary>
    /// Address for read/write Bluetooth packages
    /// </summary>
    internal class BluetoothAddress
    {
        /// <summary>
        /// Immutable pair naming one characteristic within one service, the address type every
        /// transporter operation takes.
        /// </summary>
        public BluetoothAddress(Guid serviceId, Guid characteristicId)
        {
            ServiceId = serviceId;
            CharacteristicId = characteristicId;
        }
        public Guid ServiceId { get; }
        public Guid CharacteristicId { get; }
    }
}
