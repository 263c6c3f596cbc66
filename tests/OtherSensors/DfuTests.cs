using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using Force.Crc32;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.OtherSensors
{
    public class DfuTests
    {
        private static readonly Guid ControlPoint = Guid.Parse("8ec90001-f315-4f60-9fb8-838830daea50");
        private static readonly Guid Packet = Guid.Parse("8ec90002-f315-4f60-9fb8-838830daea50");

        [Fact]
        public async Task WriteZipFile_DeviceInBootloaderMode_ReceivesInitPacketAndFirmwareInCheckedObjects()
        {
            var init = Bytes(141, 1);
            var firmware = Bytes(10000, 2);
            var bootloader = new Bootloader();

            var (result, listener) = await UploadAsync(bootloader, Zip(init, firmware));

            Assert.Null(listener.Error);
            Assert.True(result);
            Assert.True(listener.Result);
            Assert.True(listener.Completed);
            Assert.Equal(init, bootloader.Executed(1));
            Assert.Equal(firmware, bootloader.Executed(2));
            // Ten thousand firmware bytes split at the 4096-byte maximum the bootloader reports
            // make 4096 + 4096 + 1808, three data objects.
            Assert.Equal(1 + 3, bootloader.ExecutedObjects);  // init packet, firmware in objects of 4096 bytes
            // Progress counts data objects, not bytes, so the last report is the third of three.
            Assert.Equal((3, 3), listener.Progress);
        }

        [Fact]
        public async Task WriteZipFile_BootloaderCorruptsAByte_ListenerGetsCrcMismatch()
        {
            // Offset 5000 lies in the second data object (bytes 4096 to 8191), so the init packet
            // and the first object execute before the CRC check fails.
            var bootloader = new Bootloader { CorruptByteAt = 5000 };

            var (result, listener) = await UploadAsync(bootloader, Zip(Bytes(141, 1), Bytes(10000, 2)));

            Assert.False(result);
            Assert.Equal(DFUDeviceErrorType.CrcMismatch, listener.Error.Type);
            Assert.Equal(1 + 1, bootloader.ExecutedObjects);
        }

        /// <summary>
        /// The simulated device is removed in finally, so it does not outlive a test whose
        /// discovery or command throws.
        /// </summary>
        private static async Task<(bool, FirmwareListener)> UploadAsync(Bootloader bootloader, byte[] zip)
        {
            var device = Device(bootloader);
            try
            {
                var found = await SdkTestHost.DiscoverAsync(DFUDeviceType.Instance, device.Id);
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(found);
                var listener = new FirmwareListener();
                var request = new DFUWriteZipRequest { UpdateType = DFUFirmwareUpdateType.Application, ZipFileContent = zip };
                var result = await connection.ExecuteCommandAsync(DFUCommands.Instance.WriteZipFile, request, listener);
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(found);
                return (result, listener);
            }
            finally
            {
                BleSimulation.Remove(device);
            }
        }

        /// <summary>A device in DFU mode answering through the given bootloader.</summary>
        internal static SimulatedDevice Device(Bootloader bootloader, string name = "DfuTarg")
        {
            var device = new SimulatedDevice(Guid.NewGuid(), name)
                .Advertise(AdvertisementRecordType.ServiceData, new byte[] { 0xFE, 0x59 })
                .Respond(bootloader.Respond);
            device.AddService(Guid.Parse("0000fe59-0000-1000-8000-00805f9b34fb"))
                .AddCharacteristic(ControlPoint, false, true, true)
                .AddCharacteristic(Packet, false, true, false);
            BleSimulation.Add(device);
            return device;
        }

        internal static byte[] Bytes(int count, int seed)
        {
            var bytes = new byte[count];
            new Random(seed).NextBytes(bytes);
            return bytes;
        }

        internal static byte[] Zip(byte[] init, byte[] firmware)
        {
            using (var stream = new MemoryStream())
            {
                // The stream is left open so it can be read after the archive is disposed;
                // disposing writes the central directory, so ToArray must come after this block.
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    void Add(string name, byte[] content)
                    {
                        using (var entry = archive.CreateEntry(name).Open()) entry.Write(content, 0, content.Length);
                    }
                    // The entry names added below must match the file names in this manifest.
                    Add("manifest.json", Encoding.UTF8.GetBytes("{\"manifest\":{\"application\":{\"bin_file\":\"app.bin\",\"dat_file\":\"app.dat\"}}}"));
                    Add("app.bin", firmware);
                    Add("app.dat", init);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Secure DFU bootloader: objects of type 1 (command: init packet) and 2 (data: firmware) are selected, created, filled
        /// through the packet characteristic, checked by offset and CRC32 and executed; answers 0x60, opcode, result, values.
        /// </summary>
        internal class Bootloader
        {
            /// <summary>
            /// Bytes per object type, kept across objects, so offsets and CRCs cover the whole init
            /// packet or firmware received so far.
            /// </summary>
            private readonly Dictionary<byte, List<byte>> _received = new Dictionary<byte, List<byte>> { [1] = new List<byte>(), [2] = new List<byte>() };
            /// <summary>
            /// How many bytes of each type an execute has accepted; create trims back to this
            /// count.
            /// </summary>
            private readonly Dictionary<byte, int> _executed = new Dictionary<byte, int> { [1] = 0, [2] = 0 };
            /// <summary>
            /// Starts at the command object, so packet writes before any select go to the init
            /// packet.
            /// </summary>
            private byte _current = 1;

            public int CorruptByteAt { get; set; } = -1;

            public int ExecutedObjects { get; private set; }

            public byte[] Executed(byte type) => _received[type].Take(_executed[type]).ToArray();

            public IEnumerable<byte[]> Respond(Guid characteristic, byte[] data)
            {
                // Taken before the switch: select and create change the current type but answer
                // from their own type's list.
                var received = _received[_current];
                if (characteristic == Packet)
                {
                    // Only firmware bytes are inverted, and the index is absolute because executed
                    // bytes stay in the list. A re-created object is trimmed back to the same
                    // offset, so a resend hits the byte again and never passes.
                    received.AddRange(data.Select((b, i) => _current == 2 && received.Count + i == CorruptByteAt ? (byte)~b : b));
                    // Packet writes get no notification.
                    return null;
                }

                switch (data[0])
                {
                    case 0x06:
                        _current = data[1];
                        // The 141-byte init packet fits one 512-byte command object.
                        var maxSize = _current == 1 ? 512u : 4096u;
                        return Answer(0x06, maxSize, (uint)_received[_current].Count, Crc(_received[_current]));
                    case 0x01:
                        _current = data[1];
                        // Drops the bytes sent since the last execute; with none pending the count
                        // is zero and nothing changes.
                        _received[_current].RemoveRange(_executed[_current], _received[_current].Count - _executed[_current]);
                        return Answer(0x01);
                    case 0x03:
                        // Offset and CRC are cumulative over the type, not per object.
                        return Answer(0x03, (uint)received.Count, Crc(received));
                    case 0x04:
                        _executed[_current] = received.Count;
                        ExecutedObjects++;
                        return Answer(0x04);
                    default:
                        // Any other opcode gets result 0x02 instead of 0x01.
                        return new[] { new byte[] { 0x60, data[0], 0x02 } };
                }
            }

            private static uint Crc(List<byte> data) => Crc32Algorithm.Compute(data.ToArray());

            private static IEnumerable<byte[]> Answer(byte opCode, params uint[] values)
            {
                // Each value adds four bytes in the machine's byte order, so a select answer is 3
                // + 3 × 4 = 15 bytes.
                return new[] { new byte[] { 0x60, opCode, 0x01 }.Concat(values.SelectMany(BitConverter.GetBytes)).ToArray() };
            }
        }

        private class FirmwareListener : IFirmwareUpdateListener
        {
            public (int, int) Progress { get; private set; }
            public bool Completed { get; private set; }
            public bool Result { get; private set; }
            public DFUError Error { get; private set; }
            public void OnFirmwareProgress(int current, int total) => Progress = (current, total);
            public void OnFirmwareUpdateComplete() => Completed = true;
            public void OnResult(bool result) => Result = result;
            public void OnEvent(FlowEventType eventType, object payload = null) { }
            public void OnStepFail(string stepKey, Exception exception) { }
            public void OnError(DFUError error) => Error = error;
            /// <summary>
            /// Throwing turns an unexpected exception into a test failure instead of a silent
            /// callback.
            /// </summary>
            public void OnFail(Exception exception) => throw new Xunit.Sdk.XunitException("Command failed: " + exception);
        }
    }
}
