// Stand-in for Plugin.BLE 2.x (Xamarin Bluetooth LE plugin): the contracts and types that DRAVEVIO.Connectivity.SDK.Mobile calls.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions
{
    public enum ScanMode
    {
        Passive,
        LowPower,
        Balanced,
        LowLatency
    }

    public enum DeviceState
    {
        Disconnected,
        Connecting,
        Connected,
        Limited
    }

    public class AdvertisementRecord
    {
        public AdvertisementRecord(AdvertisementRecordType type, byte[] data)
        {
            Type = type;
            Data = data;
        }

        public AdvertisementRecordType Type { get; }

        public byte[] Data { get; }
    }

    public enum AdvertisementRecordType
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

namespace Plugin.BLE.Abstractions.EventArgs
{
    using Plugin.BLE.Abstractions.Contracts;

    public class DeviceEventArgs : System.EventArgs
    {
        public IDevice Device { get; set; }
    }

    public class CharacteristicUpdatedEventArgs : System.EventArgs
    {
        public CharacteristicUpdatedEventArgs(ICharacteristic characteristic)
        {
            Characteristic = characteristic;
        }

        public ICharacteristic Characteristic { get; set; }
    }
}

namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IBluetoothLE
    {
        bool IsAvailable { get; }

        bool IsOn { get; }

        IAdapter Adapter { get; }
    }

    public interface IAdapter
    {
        ScanMode ScanMode { get; set; }

        IReadOnlyList<IDevice> ConnectedDevices { get; }

        bool IsScanning { get; }

        event EventHandler<DeviceEventArgs> DeviceAdvertised;

        Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, CancellationToken cancellationToken = default);

        Task DisconnectDeviceAsync(IDevice device);

        Task StartScanningForDevicesAsync(Func<IDevice, bool> deviceFilter = null, CancellationToken cancellationToken = default);

        Task StopScanningForDevicesAsync();
    }

    public interface IDevice
    {
        Guid Id { get; }

        string Name { get; }

        int Rssi { get; }

        object NativeDevice { get; }

        DeviceState State { get; }

        IReadOnlyList<AdvertisementRecord> AdvertisementRecords { get; }

        Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default);

        Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default);

        Task<int> RequestMtuAsync(int requestValue);
    }

    public interface IService
    {
        Guid Id { get; }

        string Name { get; }

        Task<ICharacteristic> GetCharacteristicAsync(Guid id);

        Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync();
    }

    public interface ICharacteristic
    {
        Guid Id { get; }

        IService Service { get; }

        bool CanRead { get; }

        bool CanWrite { get; }

        byte[] Value { get; }

        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        Task<byte[]> ReadAsync(CancellationToken cancellationToken = default);

        Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default);

        Task StartUpdatesAsync();

        Task StopUpdatesAsync();
    }
}
