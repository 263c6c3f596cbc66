using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations
{
    /// <summary>
    /// The registration key equals SALTDeviceType.ID; keep both strings identical.
    /// </summary>
    [RegisterDeviceConfig("SALTDeviceType", typeof(SALTConfig))]
    internal class SALTConfig : DeviceConfig
    {
        /// <summary>
        /// Specifies whether a device of type relative to this configuration requires a connection with the device forming a PieceOfDevice to be established
        /// for any of its functionalities, or if they can all be performed remotely through a Gateway.
        /// </summary>
        internal const bool IsConnectionRequired = true;

        /// <summary>
        /// Both the BLE device name and the advertised complete local name must equal this string.
        /// </summary>
        internal const string ManufacturerId = "perma";

        /// <summary>
        /// Values of the four bits read from manufacturer data byte 8; each unconfigured code maps
        /// to the same hardware type as its configured one.
        /// </summary>
        private const byte SaltStar = 0x01;
        private const byte SaltUltra = 0x03;
        private const byte SaltStarUnconfigured = 0x0E;
        private const byte SaltUltraUnconfigured = 0x0F;

        private const string NamePrefix = "SALT";

        public override DeviceType DeviceType
        {
            get { return SALTDeviceType.Instance; }
        }

        /// <summary>
        /// Gets the communication type that it is used between the device and the mobile device.
        /// </summary>
        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;

        /// <summary>
        /// This flag identifies if the pairing procedure to the physical Device is needed before who can interact using the SDK.
        /// In order to be able to fully communicate with the device, this SDK requires a pairing to be done with the PieceOfDevice present at the our connection layer.
        /// </summary>
        public override bool IsPairingRequiredToCommunicate => true;

        public override int? RequestedMtuSize => 158;

        /// <summary>
        /// Creates the device model for a discovered Physical Device of the Configuration Type, or returns null if it is not of that type.
        /// </summary>
        /// <param name="discoveredDevice">The discovered device.</param>
        public override Core.Model.Device ResolveDeviceModel(object discoveredDevice)
        {
            // Returns null for devices that fail any check, so callers must handle null.
            if (!IsDeviceTypeMatching(discoveredDevice)) return null;

            var bleDevice = discoveredDevice as IBleDevice;
            var hardwareType = ResolveHardwareType(bleDevice);
            return Core.Model.Device.Create(bleDevice, this.DeviceType, GetSerialNumber(bleDevice), hardwareType);
        }

        /// <summary>
        /// This method is responsible for understanding if a discovered Physical Device is of the Configuration Type.
        /// </summary>
        /// <param name="discoveredDevice">The discovered device.</param>
        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;
            // All four checks must pass; evaluation stops at the first failure.
            return bleDevice.Name == ManufacturerId && IsCompleteLocalNameValid(bleDevice) && IsManufacturerSpecificDataValid(bleDevice) && HasValidHardwareTypeData(bleDevice);
        }

        private bool HasValidHardwareTypeData(IBleDevice bleDevice)
        {
            return ResolveHardwareType(bleDevice) != null;
        }

        protected string ResolveHardwareType(IBleDevice bleDevice)
        {
            // ElementAtOrDefault gives 0, not null, when data has fewer than nine bytes; null
            // means only a missing record or missing data.
            byte? hardwareByte = bleDevice?.AdvertisementRecords?
                .FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)
                ?.Data?
                .ElementAtOrDefault(8);

            if (hardwareByte == null)
                return null;

            byte type = ByteUtils.GetBitsValue(hardwareByte.Value, 4, 4);

            switch (type)
            {
                case SaltStar:
                    return SALTDeviceType.HardwareTypes.Star;
                case SaltUltra:
                    return SALTDeviceType.HardwareTypes.Ultra;
                case SaltStarUnconfigured:
                    return SALTDeviceType.HardwareTypes.Star;
                case SaltUltraUnconfigured:
                    return SALTDeviceType.HardwareTypes.Ultra;
                default:
                    return null;
            }
        }

        private bool IsCompleteLocalNameValid(IBleDevice bleDevice)
        {
            var localNameOption = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.CompleteLocalName)?.Data;

            if (localNameOption == null)
                return false;

            var manufacturerIdString = StringUtils.ToString(localNameOption);
            return manufacturerIdString == ManufacturerId;
        }

        private bool IsManufacturerSpecificDataValid(IBleDevice bleDevice)
        {
            var manufacturerDataOption = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?.Data;

            // At least 11 bytes (6 + 4 + 1) are needed so the hash byte at index 10 exists.
            if (manufacturerDataOption == null || manufacturerDataOption.Length < SensorConstants.MacLength + SensorConstants.IntLength + SensorConstants.ByteLength)
                return false;

            // Hash input is the 6 MAC bytes plus bytes 8 and 9; bytes 6 and 7 are left out.
            byte[] hashSource = manufacturerDataOption.Take(SensorConstants.MacLength).Concat(manufacturerDataOption.Skip(SensorConstants.MacLength + SensorConstants.ShortLength).Take(SensorConstants.ShortLength)).ToArray();

            byte hash = ComputeHash(hashSource);
            // Index 6 + 4 + 1 - 1 = 10, the last byte of the minimum length.
            byte manufacturerDataOptionHash = manufacturerDataOption[SensorConstants.MacLength + SensorConstants.IntLength + SensorConstants.ByteLength - SensorConstants.ByteLength];

            return hash == manufacturerDataOptionHash;
        }

        /// <summary>
        /// Sums the complement of each byte and keeps one byte. Example: {0x01, 0x02} gives 0xFE +
        /// 0xFD = 0x1FB, so 0xFB.
        /// </summary>
        private byte ComputeHash(byte[] value)
        {
            uint hashValue = 0x00;
            foreach (byte b in value)
            {
                hashValue = hashValue + (~(uint) b & 0xFF);
            }

            // Element 0 is the low byte on little-endian platforms; with 8 input bytes the sum is
            // at most 2040, so the uint cannot overflow.
            return BitConverter.GetBytes(hashValue)[0];
        }

        private string GetSerialNumber(IBleDevice bleDevice)
        {
            // No null-conditional on AdvertisementRecords: this runs only after
            // IsDeviceTypeMatching has passed in ResolveDeviceModel.
            var manufacturerDataOption = bleDevice.AdvertisementRecords.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?.Data;

            // Only the 6 MAC bytes are needed here; returns null when fewer are present.
            if (manufacturerDataOption == null || manufacturerDataOption.Length < SensorConstants.MacLength)
                return null;
            
            var macAddress = manufacturerDataOption.Take(SensorConstants.MacLength).ToArray();

            // The serial number is the "SALT" prefix followed by the MAC bytes as formatted by
            // StringUtils.
            return NamePrefix + StringUtils.ByteArrayToString(macAddress);
        }
    }
}
