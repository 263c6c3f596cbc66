/*
 * Decides whether a Bluetooth LE advertisement comes from a SMART HMI device, and turns a matching
 * one into a device model. IsDeviceTypeMatching needs a non-empty name and passes two checks on
 * the manufacturer-specific records. ResolveDeviceModel applies that test before it builds
 * anything. IsConnectionRequired is false, so no pairing is demanded and SmartHMICommands reports
 * that no connection is needed.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Configurations
{
    /// <summary>
    /// The registered ID string equals SmartHMIDeviceType.ID below, which ties this config to that
    /// device type.
    /// </summary>
    [RegisterDeviceConfig("SmartHMIDeviceType", typeof(SmartHMIConfig))]
    internal class SmartHMIConfig : DeviceConfig
    {
        public const bool IsConnectionRequired = false;

        /// <inheritdoc />
        public override DeviceType DeviceType => SmartHMIDeviceType.Instance;

        /// <inheritdoc />
        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;

        /// <inheritdoc />
        public override bool IsPairingRequiredToCommunicate => IsConnectionRequired;

        /// <inheritdoc />
        public override Core.Model.Device ResolveDeviceModel(object discoveredDevice)
        {
            if (!IsDeviceTypeMatching(discoveredDevice))
                return null;

            IBleDevice device = discoveredDevice as IBleDevice;
            // The display name is the advertised name with the prefix cut out, so DRAVEVIO-TT300
            // becomes TT300. Replace removes every occurrence, not only a leading one.
            return Device.Create(device, DeviceType, device.Name.Replace(SmartHMIConstants.SmartHMINamePrefix, string.Empty), null);
        }

        /// <inheritdoc />
        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            IBleDevice device = discoveredDevice as IBleDevice;

            // && stops at the first false, so the record scans run only for devices that have a
            // name.
            return 
                   !string.IsNullOrEmpty(device.Name) &&
                   HasManufacturerId(device.AdvertisementRecords) &&           
                   HasSmartHMIDeviceId(device.AdvertisementRecords);
        }

        /// <summary>
        /// Ha the smart HMI device name.
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        private bool HasSmartHMIDeviceName(IBleDevice device)
        {
            return (device.Name.StartsWith(SmartHMIConstants.SmartHMINamePrefix));
        }

        /// <summary>
        /// Ha the smart HMI device identifier.
        /// </summary>
        /// <param name="advertisementRecords"></param>
        /// <returns></returns>
        private bool HasSmartHMIDeviceId(IList<BleAdvertisementRecord> advertisementRecords)
        {
            // Byte 2 of a manufacturer-specific record, just after the two ID bytes, must be 0x04
            // or 0x4D. ElementAtOrDefault gives 0 for shorter records, which matches neither, and
            // with no such records Any is false.
            return advertisementRecords
                .Where(p => (byte)p.Type == (byte)BleAdvertisementRecordType.ManufacturerSpecificData)
                .Any(p => p.Data.ElementAtOrDefault(2) == SmartHMIConstants.SmartHMIDeviceIdentifier || p.Data.ElementAtOrDefault(2) == SmartHMIConstants.SmartHMIDeviceIdentifierOld);

        }

        /// <summary>
        /// Has the manufacturer identifier.
        /// </summary>
        /// <param name="advertisementRecords">The advertisement records.</param>
        /// <returns></returns>
        private bool HasManufacturerId(IList<BleAdvertisementRecord> advertisementRecords)
        {
            // Every manufacturer-specific record must start with 0xBD 0x06, which is 1725 read
            // little-endian. With no such records All is true, but HasSmartHMIDeviceId then fails,
            // so the device is still rejected.
            return advertisementRecords
                .Where(p => (byte)p.Type == (byte)BleAdvertisementRecordType.ManufacturerSpecificData)
                .All(p => p.Data.Take(2).ToArray().ToUShort(EndianRule.LittleEndian) == SmartHMIConstants.SmartHMIManufacturerId); // Little endian check for Manufacturer id        
        }
    }

    /// <inheritdoc />
    public class SmartHMIDeviceType : DeviceType
    {
        /// <inheritdoc />
        public override string ID { get; } = "SmartHMIDeviceType";

        /// <inheritdoc />
        private SmartHMIDeviceType()
        {
        }

        /// <inheritdoc />
        public override bool HasScanData => true;

        /// <summary>
        /// Singleton instance of <see cref="SmartHMIDeviceType"/>
        /// </summary>
        public static readonly DeviceType Instance = new SmartHMIDeviceType();
    }
}
