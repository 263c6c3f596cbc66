using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations
{
    /// <summary>
    /// Implementation of DeviceConfig for Ambient Sensor
    /// </summary>
    [RegisterDeviceConfig("AmbientSensorDeviceType", typeof(AmbientSensorConfig))]
    internal class AmbientSensorConfig : DeviceConfig
    {
        public const bool IsConnectionRequired = false;
        private const string AmbientSensorUID = "1000800000805F9B0131";
        /// <summary>
        /// Lengths count hex characters of the service data. 44 characters are 22 bytes, the prefix
        /// is 8 characters (4 bytes) and the MAC 10 characters (5 bytes).
        /// </summary>
        private const int FullPackageLength = 44;
        private const int EddystonePrefixLength = 8;
        private const int MacAdressLength = 10;
        public override DeviceType DeviceType => AmbientSensorDeviceType.Instance;
        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;

        public override bool IsPairingRequiredToCommunicate => false;

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            // Advertisements that don't match yield null.
            if (!IsDeviceTypeMatching(discoveredDevice)) return null;
            var bluetoothDevice = discoveredDevice as IBleDevice;
            // Id is "A1-" plus the MAC hex taken from the service data.
            string id = $"A1-{GetMacAddress(discoveredDevice)}";
            return Device.Create(bluetoothDevice, DeviceType, id, null);
        }

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var advData = GetAdvDataAsString(discoveredDevice);
            if (advData != null && advData.Length == FullPackageLength)
            {
                // The UID must sit right after the prefix, at characters 8 to 27.
                var dataString = advData.Substring(EddystonePrefixLength, AmbientSensorUID.Length);
                return dataString == AmbientSensorUID;
            }
            return false;
        }
        private string GetMacAddress(object discoveredDevice)
        {
            var advData = GetAdvDataAsString(discoveredDevice);
            if (advData != null)
            {
                // MAC starts after the prefix, the UID and one more byte: 8 + 20 + 2 = 30, so
                // characters 30 to 39.
                int startingIndex = EddystonePrefixLength + AmbientSensorUID.Length + 2;
                return advData.Substring(startingIndex, MacAdressLength);
            }
            else return null;
        }

        private string GetAdvDataAsString(object discoveredDevice)
        {
            var advData = (discoveredDevice as IBleDevice)?.AdvertisementRecords?
            .FirstOrDefault(p => p.Type == Core.CommunicationTypes.Bluetooth.Contracts.Args.BleAdvertisementRecordType.ServiceData);
            if (advData != null)
            {
                // Only the first ServiceData record is used; bytes become uppercase hex without
                // dashes.
                return BitConverter.ToString(advData.Data).Replace("-", string.Empty);
            }
            else return null;
        }
    }
}
