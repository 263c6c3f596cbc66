/*
 * Reads a BLE device's UUID from its first complete-128-bit-UUID advertisement record. It gives
 * Guid.Empty if the device, its records, a matching record or the data are missing, or if the data
 * is not exactly 16 bytes.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    internal static class DeviceExtensions
    {
        internal static Guid GetDeviceUUID(this IBleDevice device)
        {
            var record = device?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.UuidsComplete128Bit);
            var value = record?.Data?.ToGuid();
            return value ?? Guid.Empty;
        }
    }
}
