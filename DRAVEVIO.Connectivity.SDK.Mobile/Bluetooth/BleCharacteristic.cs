/*
 * Wraps one Plugin.BLE characteristic behind the SDK characteristic contract, passing reads,
 * writes and notification control straight to it. Each async call goes through
 * InvokePluginTaskAsync. A plugin failure whose message contains "disconnected" therefore reaches
 * callers as a DeviceConnectionException, while other exceptions are rethrown. Value-change
 * notifications are bridged the same way as adapter events: one mapping wrapper per SDK handler,
 * kept so it can be detached later.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Mobile.Utils;
using Plugin.BLE.Abstractions;
using System;
using System.Threading;
using System.Threading.Tasks;
using BleInterfaces = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using BleArgs = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using System.Collections.Generic;
using D = Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.EventArgs;

namespace DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth
{
    internal class BleCharacteristic : IBleCharacteristic
    {
        /// <summary>
        /// Keyed by the SDK handler, this holds the wrapper actually attached to the plugin's
        /// ValueUpdated, which remove needs in order to detach the same instance.
        /// </summary>
        private readonly Dictionary<object, EventHandler<D.CharacteristicUpdatedEventArgs>> _valueUpdtedDict;
        private readonly Plugin.BLE.Abstractions.Contracts.ICharacteristic _characteristic;

        public BleCharacteristic(Plugin.BLE.Abstractions.Contracts.ICharacteristic characteristic)
        {
            _characteristic = characteristic;
            _valueUpdtedDict = new Dictionary<object, EventHandler<CharacteristicUpdatedEventArgs>>();
        }

        public Guid Id => _characteristic.Id;

        /// <summary>
        /// The mapper builds a new BleService wrapper on every read of this property.
        /// </summary>
        public IBleService Service => PluginMapper.Map<IBleService>(_characteristic.Service);

        public bool CanWrite => _characteristic.CanWrite;

        public bool CanRead =>  _characteristic.CanRead;

        public byte[] Value => _characteristic.Value;

        public event EventHandler<BleArgs.BleCharacteristicUpdatedEventArgs> ValueUpdated
        {
            add
            {
                if (!_valueUpdtedDict.ContainsKey(value))
                {
                    // On each notification the wrapper maps the plugin
                    // CharacteristicUpdatedEventArgs to the SDK args.
                    _valueUpdtedDict.Add(value, (s, e) => value.Invoke(s, PluginMapper.Map<BleArgs.BleCharacteristicUpdatedEventArgs>(e)));
                }
                _characteristic.ValueUpdated += _valueUpdtedDict[value];
            }
            remove
            {
                if (_valueUpdtedDict.ContainsKey(value))
                {
                    _characteristic.ValueUpdated -= _valueUpdtedDict[value];
                    _valueUpdtedDict.Remove(value);
                }
            }
        }

        public async Task<byte[]> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns the bytes the plugin read, and the cancellation token is passed on to the
            // plugin call.
            return await _characteristic.ReadAsync(cancellationToken).InvokePluginTaskAsync();
        }

        public async Task StartUpdatesAsync()
        {
            await _characteristic.StartUpdatesAsync().InvokePluginTaskAsync();
        }

        public async Task StopUpdatesAsync()
        {
            await _characteristic.StopUpdatesAsync().InvokePluginTaskAsync();
        }

        public async Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The bool result comes from the plugin write and is returned unchanged.
            return await _characteristic.WriteAsync(data, cancellationToken).InvokePluginTaskAsync();
        }
    }
}
