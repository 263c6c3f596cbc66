/*
 * Recognises BLE discovery results as DFU devices and turns matching ones into Device models,
 * using the advertised name as the serial number. The same match check guards ResolveDeviceModel,
 * so non-matching devices resolve to null. The config also declares BLE transport, required
 * pairing and a requested MTU of 247, and the attribute registers it under the DFUDeviceType name.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Configurations
{
    [RegisterDeviceConfig(nameof(DFUDeviceType), typeof(DFUDeviceConfig))]
    internal class DFUDeviceConfig : DeviceConfig
    {
        /// <summary>
        /// This is compared with ordinal string equality against uppercase hex, so its case
        /// matters.
        /// </summary>
        private const string ServiceClassUUID = "FE59";
        public const bool IsConnectionRequired = true;

        public override DeviceType DeviceType => DFUDeviceType.Instance;
        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;
        public override bool IsPairingRequiredToCommunicate => true;
        public override int? RequestedMtuSize => 247;

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            if (!IsDeviceTypeMatching(discoveredDevice))
                return null;

            // The match check above has already proved this is an IBleDevice with a non-empty
            // name, so it is not null here.
            var bleDevice = discoveredDevice as IBleDevice;

            return Device.Create(bleDevice, DeviceType, GetSerialNumber(bleDevice));
        }

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;
            // A null or non-BLE object, or an empty name, fails before the advertisement data is
            // read.
            return !string.IsNullOrEmpty(bleDevice?.Name) && GetServiceClassUUID(bleDevice).Equals(ServiceClassUUID);
        }

        private string GetSerialNumber(IBleDevice bleDevice)
        {
            return bleDevice.Name;
        }

        private string GetServiceClassUUID(IBleDevice bleDevice)
        {
            // Only the first ServiceData record is examined; later ServiceData records are
            // ignored.
            var manufactureData = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ServiceData);
            var manufactureDataHex = manufactureData?.Data?.ToArray();

            // BitConverter gives "FE-59" for bytes {0xFE, 0x59}, which becomes "FE59" and matches.
            // A record with any extra bytes gives a longer string and does not match, and a
            // missing record gives an empty string.
            return manufactureDataHex != null ? BitConverter.ToString(manufactureDataHex).Replace("-", string.Empty) : string.Empty;
        }
    }
}
