/*
 * Recognises Edwin sensors among discovered Bluetooth LE devices and turns a match into a Device
 * model keyed by a serial number read from the advertisement. IsDeviceTypeMatching checks that the
 * manufacturer-specific record starts with one of two prefixes and has an exact length, then
 * requires a service-data record with a fixed prefix. ResolveDeviceModel runs that check first and
 * only then reads the serial number, which relies on the service data already being known to
 * exist. The attribute registers the class under the same ID string that EdwinDeviceType exposes.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations
{
    [RegisterDeviceConfig("EdwinDeviceType", typeof(EdwinConfig))]
    internal class EdwinConfig : DeviceConfig
    {
        public const bool IsConnectionRequired = true;

        private const string ManufacturerId1 = "A5A5";
        private const string ManufacturerId2 = "BD06";
        private const string ServiceDataPrefix = "3412";

        /// <summary>
        /// Exact byte count of the manufacturer-specific record; a record that is longer or shorter
        /// does not match.
        /// </summary>
        private const int AdvertisementDataLength = 26;

        public override DeviceType DeviceType
        {
            get { return EdwinDeviceType.Instance; }
        }
        public override CommunicationType CommunicationType
        {
            get { return CommunicationType.BluetoothLE; }
        }
        public override int? RequestedMtuSize
        {
            get { return 247; }
        }

        public override bool IsPairingRequiredToCommunicate => true;
        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            if (!IsDeviceTypeMatching(discoveredDevice))
                return null;

            var bleDevice = discoveredDevice as IBleDevice;
            return Device.Create(bleDevice, DeviceType, GetSerialNumber(bleDevice), null);
        }
        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            if (discoveredDevice is IBleDevice bleDevice)
            {
                // 0xFF is the Bluetooth LE advertising type for manufacturer-specific data; only
                // the first record of that type is checked.
                var advertisement = bleDevice.AdvertisementRecords?.FirstOrDefault(a => (int)a.Type == 0xFF);
                if (advertisement != null)
                {
                    string advertisementData = advertisement?.Data.ByteArrayToString();
                    var manufacturerMatch = advertisementData.StartsWith(ManufacturerId1) || advertisementData.StartsWith(ManufacturerId2);
                    var dataLengthMatch = advertisement?.Data?.Length == AdvertisementDataLength;

                    if (manufacturerMatch && dataLengthMatch)
                    {
                        var serviceData = bleDevice.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ServiceData);
                        var scannedServiceData = serviceData?.Data.ByteArrayToString();
                        if (serviceData != null && scannedServiceData.StartsWith(ServiceDataPrefix))
                            return true;
                    }
                }
            }

            return false;
        }
        private string GetSerialNumber(IBleDevice bleDevice)
        {
            var serviceData = bleDevice.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ServiceData);
            // Skips the first two service-data bytes and reads the next four as an unsigned 32-bit
            // value, least significant byte first. For example, bytes 01 02 00 00 after the skip
            // give 513, which is returned as "513".
            var serialNumber = serviceData.Data.Skip(2).ToArray().ToUInt32(EndianRule.LSBFirst);
            return Convert.ToString(serialNumber);
        }
    }
}
