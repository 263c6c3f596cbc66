/*
 * Wraps a Plugin.BLE service, passing its id and name through and fetching its characteristics
 * from the plugin. PluginMapper wraps each result as a BleCharacteristic.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Mobile.Utils;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BleInterfaces = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;

namespace DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth
{
    internal class BleService : IBleService
    {
        private readonly IService _service;

        public BleService(IService service)
        {
            _service = service;
        }

        public Guid Id => _service.Id;

        public string Name => _service.Name;


        public async Task<IBleCharacteristic> GetCharacteristicAsync(Guid id)
        {
            // Failures go through InvokePluginTaskAsync, so a plugin message containing
            // "disconnected" becomes a DeviceConnectionException.
            var characteristic = await _service.GetCharacteristicAsync(id).InvokePluginTaskAsync();
            return PluginMapper.Map<IBleCharacteristic>(characteristic);
        }

        public async Task<IEnumerable<IBleCharacteristic>> GetCharacteristicsAsync()
        {
            var chars = await _service.GetCharacteristicsAsync().InvokePluginTaskAsync();
            // The mapper turns the plugin's characteristics into new BleCharacteristic wrappers.
            return PluginMapper.Map<IEnumerable<IBleCharacteristic>>(chars);
        }
    }
}
