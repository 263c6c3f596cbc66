using System;                          
using System.Linq;                     
using System.Text;                     
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations
{
    /// <summary>
    /// Represents EcmDrive device configuration.
    /// </summary>
    [RegisterDeviceConfig("EcmDriveDeviceType", typeof(EcmDriveSensorConfig))]
    class EcmDriveSensorConfig : DeviceConfig
    {
        /// <summary>
        /// Value indicating whether sensor respons to any command if it is not connected yet.
        /// </summary>
        public const bool IsConnectionRequired = true;

        /// <summary>
        /// Index of serial number in advertisement package.
        /// </summary>
        private const int SerialNumberIndex = 4;

        /// <summary>
        /// Length of serial number field in advertisement package.
        /// </summary>
        private const int SerialNumberLength = 11;

        /// <summary>
        /// Index of check sum in advertisement package.
        /// </summary>
        private const int CheckSumIndex = 18;

        /// <summary>
        /// Length of check sum field in advertisement package.
        /// </summary>
        private const int CheckSumLength = 2;

        /// <summary>
        /// Length of advertisement info record.
        /// </summary>
        private const int AdvertisementLength = 20;

        /// <summary>
        /// Gets the requested MTU negotiation size.
        /// </summary>
        public override int? RequestedMtuSize
        {
            get { return 158; }
        }

        /// <summary>
        /// Gets device type of sensor.
        /// </summary>
        public override DeviceType DeviceType { get; } = EcmDriveDeviceType.Instance;

        /// <summary>
        /// Gets communication type of sensor.
        /// </summary>
        public override CommunicationType CommunicationType { get; } = CommunicationType.BluetoothLE;

        /// <summary>
        /// Gets value indicating whether pairing is required to communicate with EcmDrive sensor.
        /// </summary>
        public override bool IsPairingRequiredToCommunicate { get; } = true;

        /// <summary>
        /// Returns null for devices that fail the match. The match also checks the record length,
        /// which the serial number read relies on.
        /// </summary>
        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            if (!IsDeviceTypeMatching(discoveredDevice))
            {
                return null;
            }

            var bleDevice = discoveredDevice as IBleDevice;

            return Device.Create(bleDevice, DeviceType, GetSerialNumber(bleDevice));
        }

        /// <inheritdoc />
        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;

            // The name must start with "DRAVEVIO" and the advertised checksum must validate. If
            // either fails, the device is rejected.
            return bleDevice.Name != null && bleDevice.Name.StartsWith("DRAVEVIO") && ValidateCheckSum(bleDevice);
        }

        /// <summary>
        /// Getting serial number from advertisement information.
        /// </summary>
        /// <param name="bleDevice">BLE resolved device.</param>
        /// <returns>Serial Number.</returns>
        private string GetSerialNumber(IBleDevice bleDevice)
        {
            var advertisementRecord = GetAdvertisementRecord(bleDevice);

            // The serial number is 11 bytes from index 4 of the complete local name record, read
            // as UTF-8. It is empty when that record is missing.
            return advertisementRecord != null ? Encoding.UTF8.GetString(advertisementRecord.Data, SerialNumberIndex, SerialNumberLength) : string.Empty;
        }

        /// <summary>
        /// Calculates check sum of advertisement record and validate with actual check sum.
        /// </summary>
        /// <param name="bleDevice">Device that is in discovery phase.</param>
        /// <returns>True if check sums are matching, otherwise - false.</returns>
        private bool ValidateCheckSum(IBleDevice bleDevice)
        {
            var advertisementRecord = GetAdvertisementRecord(bleDevice);
            var data = advertisementRecord?.Data;

            // Only a record of exactly 20 bytes is checked. The last 2 bytes hold the checksum and
            // the first 18 are summed.
            if (data != null && data.Length == AdvertisementLength)
            {
                byte checksum = 8;
                // The 18 bytes are summed as uppercase hex text, two characters per byte. So 0x1F
                // adds the character codes of '1' and 'F'.
                var dataToChecksum = BitConverter.ToString(data.ToArray(), 0, data.ToArray().Length - 2); // Without last 2 characters.
                dataToChecksum = dataToChecksum.Replace("-", string.Empty); // Removing '-' characters
                
                for (var i = 0; i < dataToChecksum.Length; i++)
                {
                    // The sum wraps modulo 256 because checksum is a byte.
                    checksum += (byte)dataToChecksum[i];
                }

                // The stored checksum is two ASCII hex characters; for example, "A3" parses to
                // 163. Text that is not hex fails the match.
                var actualChecksum = Encoding.UTF8.GetString(data, CheckSumIndex, CheckSumLength); // Getting the check sum.
                return int.TryParse(actualChecksum, System.Globalization.NumberStyles.AllowHexSpecifier, null, out var actual) && checksum == actual; // Comparing calculated check sum with actual check sum.
            }

            return false;
        }

        /// <summary>
        /// Gets advertisement record from advertisement packet.
        /// </summary>
        /// <param name="bleDevice">Represents specific BLE device that is being resolved..</param>
        /// <returns>Advertisement record.</returns>
        private static BleAdvertisementRecord GetAdvertisementRecord(IBleDevice bleDevice)
        {
            // Uses the first complete local name record. Returns null when the device or its
            // records are null.
            return bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.CompleteLocalName);
        }
    }
}
