using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts
{
    /// <summary>
    /// Returns true to keep the device and gives the device type it matched.
    /// </summary>
    public delegate bool DeviceFilterDelegate(IBleDevice device, out DeviceType deviceType);

    /// <summary>
    /// Platform BLE access that the scanner and connector use.
    /// </summary>
    public interface IBleManager
    {
        bool IsAvailable { get; }

        bool IsOn { get; }

        IBleAdapter Adapter { get; }
    }

    public interface IBleAdapter
    {
        BleScanMode ScanMode { get; set; }

        /// <summary>
        /// May be null; callers here treat null as no connected device.
        /// </summary>
        IList<IBleDevice> ConnectedDevices { get; }

        bool IsScanning { get; }

        event EventHandler<BleDeviceEventArgs> DeviceAdvertised;

        /// <summary>
        /// Cancelling the token abandons the connect attempt.
        /// </summary>
        Task<IBleDevice> ConnectToDeviceAsync(Guid deviceGuid, CancellationToken cancellationToken = default);

        Task DisconnectDeviceAsync(IBleDevice bleDevice);

        /// <summary>
        /// Completes when the scan ends; the scanner then stops scanning itself unless a newer scan
        /// took over.
        /// </summary>
        Task StartScanningForDevicesAsync(DeviceFilterDelegate deviceFilter = null, CancellationToken cancellationToken = default);

        Task StopScanningForDevicesAsync();
    }

    public interface IBleDevice
    {
        Guid Id { get; }

        string Name { get; }

        int Rssi { get; }

        object NativeDevice { get; }

        BleDeviceState State { get; }

        IList<BleAdvertisementRecord> AdvertisementRecords { get; }

        Task<IBleService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default);

        Task<IList<IBleService>> GetServicesAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns the MTU actually granted, which may differ from the one requested.
        /// </summary>
        Task<int> RequestMtuAsync(int requestValue);
    }

    public interface IBleService
    {
        Guid Id { get; }

        string Name { get; }

        Task<IBleCharacteristic> GetCharacteristicAsync(Guid id);

        Task<IEnumerable<IBleCharacteristic>> GetCharacteristicsAsync();
    }

    public interface IBleCharacteristic
    {
        Guid Id { get; }

        IBleService Service { get; }

        bool CanRead { get; }

        bool CanWrite { get; }

        byte[] Value { get; }

        event EventHandler<BleCharacteristicUpdatedEventArgs> ValueUpdated;

        Task<byte[]> ReadAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// A false result counts as a failed write in the transporter extensions.
        /// </summary>
        Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default);

        Task StartUpdatesAsync();

        Task StopUpdatesAsync();
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args
{
    public class BleDeviceEventArgs : EventArgs
    {
        public IBleDevice Device { get; set; }
    }

    /// <summary>
    /// A handler added with AddValueUpdatedSafe gets null instead of these args when the notify
    /// timeout elapses.
    /// </summary>
    public class BleCharacteristicUpdatedEventArgs : EventArgs
    {
        public IBleCharacteristic Characteristic { get; set; }
    }

    public class BleAdvertisementRecord
    {
        public BleAdvertisementRecordType Type { get; set; }

        /// <summary>
        /// Raw bytes of the record, without its type.
        /// </summary>
        public byte[] Data { get; set; }
    }

    public enum BleScanMode
    {
        Passive,
        LowPower,
        Balanced,
        LowLatency
    }

    public enum BleDeviceState
    {
        Disconnected,
        Connecting,
        Connected,
        Limited
    }

    /// <summary>
    /// Advertisement data types (Bluetooth GAP assigned numbers), named and valued as the BLE plugin names them.
    /// </summary>
    public enum BleAdvertisementRecordType
    {
        Flags = 0x01,
        UuidsIncomple16Bit = 0x02,
        UuidsComplete16Bit = 0x03,
        UuidsIncomplete32Bit = 0x04,
        UuidCom32Bit = 0x05,
        UuidsIncomplete128Bit = 0x06,
        UuidsComplete128Bit = 0x07,
        ShortLocalName = 0x08,
        CompleteLocalName = 0x09,
        TxPowerLevel = 0x0A,
        Deviceclass = 0x0D,
        SimplePairingHash = 0x0E,
        SimplePairingRandomizer = 0x0F,
        DeviceId = 0x10,
        SecurityManager = 0x11,
        SlaveConnectionInterval = 0x12,
        SsUuids16Bit = 0x14,
        SsUuids128Bit = 0x15,
        ServiceData = 0x16,
        PublicTargetAddress = 0x17,
        RandomTargetAddress = 0x18,
        Appearance = 0x19,
        DeviceAddress = 0x1B,
        LeRole = 0x1C,
        PairingHash = 0x1D,
        PairingRandomizer = 0x1E,
        SsUuids32Bit = 0x1F,
        ServiceDataUuid32Bit = 0x20,
        ServiceData128Bit = 0x21,
        SecureConnectionsConfirmation = 0x22,
        SecureConnectionsRandom = 0x23,
        Information3DData = 0x3D,
        ManufacturerSpecificData = 0xFF
    }
}
