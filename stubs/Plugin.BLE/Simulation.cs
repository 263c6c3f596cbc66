// Stand-in for Plugin.BLE's CrossBluetoothLE and the phone's Bluetooth radio: the adapter finds simulated devices
// (from the JSON file named by the environment variable SMARTSENSOR_BLE_DEVICES, or added in code with BleSimulation.Add)
// and each device answers a write with the notifications listed for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Simulation;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        private static readonly Lazy<IBluetoothLE> _current = new Lazy<IBluetoothLE>(() => new SimulatedBluetoothLE());

        public static IBluetoothLE Current => _current.Value;
    }
}

namespace Plugin.BLE.Simulation
{
    /// <summary>
    /// The simulated devices around this machine.
    /// </summary>
    public static class BleSimulation
    {
        public const string DevicesFileVariable = "SMARTSENSOR_BLE_DEVICES";

        static BleSimulation()
        {
            var path = Environment.GetEnvironmentVariable(DevicesFileVariable);
            if (!string.IsNullOrEmpty(path)) foreach (var device in LoadFile(path)) Add(device);
        }

        private static readonly List<SimulatedDevice> _devices = new List<SimulatedDevice>();

        public static IReadOnlyList<SimulatedDevice> Devices
        {
            get { lock (_devices) return _devices.ToList(); }
        }

        public static void Add(SimulatedDevice device)
        {
            lock (_devices) _devices.Add(device);
        }

        public static void Remove(SimulatedDevice device)
        {
            lock (_devices) _devices.Remove(device);
        }

        public static bool IsOn { get; set; } = true;

        /// <summary>
        /// Reads devices from a JSON file: { "devices": [ { "name", "id", "rssi", "mtu", "advertisementRecords": [ { "type", "data" } ],
        /// "services": [ { "id", "name", "characteristics": [ { "id", "read", "write", "notify", "value" } ] } ],
        /// "responses": [ { "write", "on", "notify": [ ... ], "characteristic", "after", "count", "times" } ] } ] }; bytes are hex strings;
        /// "count": how often the "after" write was written at least (default 1), "times": how many writes the answer holds for (default: all).
        /// </summary>
        public static IList<SimulatedDevice> LoadFile(string path)
        {
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, Converters = { new JsonStringEnumConverter() } };
            var file = JsonSerializer.Deserialize<DevicesFile>(File.ReadAllText(path), options);
            return file.Devices.Select(d =>
            {
                var device = new SimulatedDevice(d.Id, d.Name, d.Rssi ?? -60) { MaxMtu = d.Mtu ?? 247 };
                foreach (var r in d.AdvertisementRecords ?? new List<RecordEntry>()) device.Advertise(r.Type, Hex.ToBytes(r.Data));
                foreach (var s in d.Services ?? new List<ServiceEntry>())
                {
                    var service = device.AddService(s.Id, s.Name);
                    foreach (var c in s.Characteristics ?? new List<CharacteristicEntry>())
                        service.AddCharacteristic(c.Id, c.Read, c.Write, c.Notify, Hex.ToBytes(c.Value));
                }
                foreach (var r in d.Responses ?? new List<ResponseEntry>())
                    device.AnswerAfter(Hex.ToBytes(r.After), Hex.ToBytes(r.Write), r.Characteristic, (r.Notify ?? new List<string>()).Select(Hex.ToBytes).ToArray(), r.On, r.Count ?? 1, r.Times ?? 0);
                return device;
            }).ToList();
        }

        private class DevicesFile { public List<DeviceEntry> Devices { get; set; } = new List<DeviceEntry>(); }
        private class DeviceEntry
        {
            public string Name { get; set; }
            public Guid Id { get; set; }
            public int? Rssi { get; set; }
            public int? Mtu { get; set; }
            public List<RecordEntry> AdvertisementRecords { get; set; }
            public List<ServiceEntry> Services { get; set; }
            public List<ResponseEntry> Responses { get; set; }
        }
        private class RecordEntry { public AdvertisementRecordType Type { get; set; } public string Data { get; set; } }
        private class ServiceEntry { public Guid Id { get; set; } public string Name { get; set; } public List<CharacteristicEntry> Characteristics { get; set; } }
        private class CharacteristicEntry { public Guid Id { get; set; } public bool Read { get; set; } public bool Write { get; set; } public bool Notify { get; set; } public string Value { get; set; } }
        private class ResponseEntry { public string Write { get; set; } public List<string> Notify { get; set; } public Guid? Characteristic { get; set; } public string After { get; set; } public Guid? On { get; set; } public int? Count { get; set; } public int? Times { get; set; } }
    }

    public static class Hex
    {
        public static byte[] ToBytes(string hex)
        {
            if (hex == null) return null;
            var clean = new string(hex.Where(Uri.IsHexDigit).ToArray());
            return Enumerable.Range(0, clean.Length / 2).Select(i => Convert.ToByte(clean.Substring(i * 2, 2), 16)).ToArray();
        }
    }

    internal class SimulatedBluetoothLE : IBluetoothLE
    {
        public bool IsAvailable => true;

        public bool IsOn => BleSimulation.IsOn;

        public IAdapter Adapter { get; } = new SimulatedAdapter();
    }

    internal class SimulatedAdapter : IAdapter
    {
        private static readonly TimeSpan ScanTimeout = TimeSpan.FromSeconds(10);
        private static readonly TimeSpan AdvertisingInterval = TimeSpan.FromSeconds(1);
        private CancellationTokenSource _scanCancellation;

        public ScanMode ScanMode { get; set; }

        public IReadOnlyList<IDevice> ConnectedDevices => BleSimulation.Devices.Where(d => d.State == DeviceState.Connected).ToList();

        public bool IsScanning { get; private set; }

        public event EventHandler<DeviceEventArgs> DeviceAdvertised;

        public async Task StartScanningForDevicesAsync(Func<IDevice, bool> deviceFilter = null, CancellationToken cancellationToken = default)
        {
            _scanCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            _scanCancellation.CancelAfter(ScanTimeout);
            IsScanning = true;
            try
            {
                while (!_scanCancellation.IsCancellationRequested)
                {
                    foreach (var device in BleSimulation.Devices.Where(d => deviceFilter?.Invoke(d) != false))
                        DeviceAdvertised?.Invoke(this, new DeviceEventArgs { Device = device });
                    await Task.Delay(AdvertisingInterval, _scanCancellation.Token);
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                IsScanning = false;
            }
        }

        public Task StopScanningForDevicesAsync()
        {
            _scanCancellation?.Cancel();
            return Task.CompletedTask;
        }

        public Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, CancellationToken cancellationToken = default)
        {
            var device = BleSimulation.Devices.FirstOrDefault(d => d.Id == deviceGuid)
                ?? throw new InvalidOperationException($"Device {deviceGuid} is not in range");
            device.State = DeviceState.Connected;
            return Task.FromResult<IDevice>(device);
        }

        public async Task DisconnectDeviceAsync(IDevice device)
        {
            if (device is SimulatedDevice simulated)
            {
                simulated.State = DeviceState.Disconnected;
                foreach (var characteristic in simulated.Services.SelectMany(s => s.Characteristics)) await characteristic.StopUpdatesAsync();
            }
        }
    }

    public class SimulatedDevice : IDevice
    {
        private readonly List<AdvertisementRecord> _records = new List<AdvertisementRecord>();
        private readonly List<(byte[] Written, Guid? Characteristic, byte[][] Notifications, byte[] After, Guid? On, int Count, int Times)> _answers = new List<(byte[], Guid?, byte[][], byte[], Guid?, int, int)>();
        private readonly Dictionary<int, int> _used = new Dictionary<int, int>();

        public SimulatedDevice(Guid id, string name, int rssi = -60)
        {
            Id = id;
            Name = name;
            Rssi = rssi;
        }

        public Guid Id { get; }

        public string Name { get; }

        public int Rssi { get; set; }

        public int MaxMtu { get; set; } = 247;

        public object NativeDevice => this;

        public DeviceState State { get; internal set; }

        public IReadOnlyList<AdvertisementRecord> AdvertisementRecords => _records;

        public List<SimulatedService> Services { get; } = new List<SimulatedService>();

        /// <summary>
        /// Bytes written so far, for checks
        /// </summary>
        public List<byte[]> Written { get; } = new List<byte[]>();

        public SimulatedDevice Advertise(AdvertisementRecordType type, byte[] data)
        {
            _records.Add(new AdvertisementRecord(type, data));
            return this;
        }

        public SimulatedService AddService(Guid id, string name = null)
        {
            var service = new SimulatedService(this, id, name);
            Services.Add(service);
            return service;
        }

        /// <summary>
        /// A write that starts with <paramref name="written"/> is answered with the notifications, in order, on the given
        /// characteristic (default: the notifying characteristic of the written one's service). The first matching answer wins.
        /// </summary>
        public SimulatedDevice Answer(byte[] written, Guid? notifyCharacteristic, params byte[][] notifications) => AnswerAfter(null, written, notifyCharacteristic, notifications);

        /// <summary>
        /// An answer that holds once a write that starts with <paramref name="after"/> was written (null: always), as a sensor answers
        /// otherwise after, say, its firmware update; with <paramref name="on"/>, only a write on that characteristic (as a sensor reads the
        /// same bytes on another characteristic as another request); with <paramref name="count"/>, once that write was written so often (as a
        /// HandHeld's state moves on with each press of its button); with <paramref name="times"/> above 0, for that many writes only.
        /// </summary>
        public SimulatedDevice AnswerAfter(byte[] after, byte[] written, Guid? notifyCharacteristic, byte[][] notifications, Guid? on = null, int count = 1, int times = 0)
        {
            _answers.Add((written, notifyCharacteristic, notifications, after, on, count, times));
            return this;
        }

        public SimulatedDevice Answer(byte[] written, params byte[][] notifications) => Answer(written, null, notifications);

        /// <summary>
        /// A device that computes its answer (written characteristic id, data) -> notifications; consulted before the fixed
        /// answers, null or empty falls through to them.
        /// </summary>
        public SimulatedDevice Respond(Func<Guid, byte[], IEnumerable<byte[]>> responder)
        {
            _responder = responder;
            return this;
        }

        private Func<Guid, byte[], IEnumerable<byte[]>> _responder;

        public Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default)
        {
            return Task.FromResult<IService>(Services.FirstOrDefault(s => s.Id == id));
        }

        public Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default)
        {
            return Task.FromResult<IReadOnlyList<IService>>(Services.ToList());
        }

        public Task<int> RequestMtuAsync(int requestValue)
        {
            return Task.FromResult(Math.Min(requestValue, MaxMtu));
        }

        internal void OnWritten(SimulatedCharacteristic characteristic, byte[] data)
        {
            lock (Written) Written.Add(data);
            var computed = _responder?.Invoke(characteristic.Id, data)?.ToArray();
            bool Begins(byte[] bytes, byte[] start) => start.Length <= bytes.Length && start.SequenceEqual(bytes.Take(start.Length));
            int WrittenBefore(byte[] start) { lock (Written) return Written.Count(w => Begins(w, start)); }
            bool Holds(int i) => Begins(data, _answers[i].Written) && (_answers[i].On == null || _answers[i].On == characteristic.Id)
                && (_answers[i].After == null || WrittenBefore(_answers[i].After) >= _answers[i].Count) && (_answers[i].Times == 0 || _used.GetValueOrDefault(i) < _answers[i].Times);
            int Pick() { lock (_used) { var i = Enumerable.Range(0, _answers.Count).FirstOrDefault(Holds, -1); if (i >= 0) _used[i] = _used.GetValueOrDefault(i) + 1; return i; } }
            var answer = computed?.Length > 0 ? (data, null, computed, null, null, 1, 0) : _answers.ElementAtOrDefault(Pick());
            if (answer.Notifications == null) return;

            var target = Services.SelectMany(s => s.Characteristics).FirstOrDefault(c => c.Id == answer.Characteristic)
                ?? characteristic.SimulatedService.Characteristics.FirstOrDefault(c => c.CanNotify)
                ?? characteristic;
            Task.Run(async () =>
            {
                foreach (var notification in answer.Notifications)
                {
                    await Task.Delay(5);
                    target.Notify(notification);
                }
            });
        }
    }

    public class SimulatedService : IService
    {
        internal SimulatedService(SimulatedDevice device, Guid id, string name)
        {
            Device = device;
            Id = id;
            Name = name;
        }

        internal SimulatedDevice Device { get; }

        public Guid Id { get; }

        public string Name { get; }

        public List<SimulatedCharacteristic> Characteristics { get; } = new List<SimulatedCharacteristic>();

        public SimulatedService AddCharacteristic(Guid id, bool canRead, bool canWrite, bool notify, byte[] value = null)
        {
            Characteristics.Add(new SimulatedCharacteristic(this, id, canRead, canWrite, notify) { Value = value });
            return this;
        }

        public Task<ICharacteristic> GetCharacteristicAsync(Guid id)
        {
            return Task.FromResult<ICharacteristic>(Characteristics.FirstOrDefault(c => c.Id == id));
        }

        public Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync()
        {
            return Task.FromResult<IReadOnlyList<ICharacteristic>>(Characteristics.ToList());
        }
    }

    public class SimulatedCharacteristic : ICharacteristic
    {
        private bool _isUpdating;

        internal SimulatedCharacteristic(SimulatedService service, Guid id, bool canRead, bool canWrite, bool notify)
        {
            SimulatedService = service;
            Id = id;
            CanRead = canRead;
            CanWrite = canWrite;
            CanNotify = notify;
        }

        internal SimulatedService SimulatedService { get; }

        public Guid Id { get; }

        public IService Service => SimulatedService;

        public bool CanRead { get; }

        public bool CanWrite { get; }

        public bool CanNotify { get; }

        public byte[] Value { get; internal set; }

        public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        public Task<byte[]> ReadAsync(CancellationToken cancellationToken = default)
        {
            EnsureConnected();
            if (!CanRead) throw new InvalidOperationException("Characteristic does not support read.");
            return Task.FromResult(Value);
        }

        public Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default)
        {
            EnsureConnected();
            if (!CanWrite) throw new InvalidOperationException("Characteristic does not support write.");
            SimulatedService.Device.OnWritten(this, data);
            return Task.FromResult(true);
        }

        public Task StartUpdatesAsync()
        {
            EnsureConnected();
            _isUpdating = true;
            return Task.CompletedTask;
        }

        public Task StopUpdatesAsync()
        {
            _isUpdating = false;
            return Task.CompletedTask;
        }

        internal void Notify(byte[] value)
        {
            if (!_isUpdating || SimulatedService.Device.State != DeviceState.Connected) return;
            Value = value;
            ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs(this));
        }

        private void EnsureConnected()
        {
            if (SimulatedService.Device.State != DeviceState.Connected) throw new InvalidOperationException("Device is disconnected");
        }
    }
}
