using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;

namespace DRAVEVIO.Connectivity.SDK.Tests.CoMo
{
    /// <summary>
    /// Simulated CoMo sensors: the GATT layout of CoMo.Base's Services/Characteristics and the CoMo frame (2 byte header + payload).
    /// </summary>
    internal static class CoMoDevices
    {
        /// <summary>
        /// Each short value is placed inside the Bluetooth base UUID.
        /// </summary>
        internal static readonly Guid Configuration = Uuid("aaaa"), Data = Uuid("1111"), DeviceConfig = Uuid("bbbb"),
            OperationalConfig = Uuid("cccc"), Notification = Uuid("ffff"), RawData = Uuid("2222"), TrendData = Uuid("3333");

        /// <summary>
        /// For example, "aaaa" gives 0000aaaa-0000-1000-8000-00805f9b34fb.
        /// </summary>
        internal static Guid Uuid(string short16) => Guid.Parse($"0000{short16}-0000-1000-8000-00805f9b34fb");

        /// <summary>New (BD06) advertisement: byte 3 low nibble = profile (1 motor, 2 pump), byte 4 high nibble = hardware variant.</summary>
        internal static SimulatedDevice NewFormat(string name, byte profile, byte variant) =>
            Create(name, new byte[] { 0xBD, 0x06, 0x01, profile, (byte)(variant << 4) });

        /// <summary>Old (99FD) advertisement: byte 2 = profile, byte 3 = hardware variant.</summary>
        internal static SimulatedDevice OldFormat(string name, byte profile, byte variant) =>
            Create(name, new byte[] { 0x99, 0xFD, profile, variant });

        private static SimulatedDevice Create(string name, byte[] manufacturerData)
        {
            // Both formats also list the 16-bit service UUID 0x99FD, written little-endian as FD
            // 99.
            var device = new SimulatedDevice(Guid.NewGuid(), name)
                .Advertise(AdvertisementRecordType.UuidsComplete16Bit, new byte[] { 0xFD, 0x99 })
                .Advertise(AdvertisementRecordType.ManufacturerSpecificData, manufacturerData);
            device.AddService(Configuration).AddCharacteristic(DeviceConfig, false, true, false)
                .AddCharacteristic(OperationalConfig, false, true, false).AddCharacteristic(Notification, false, false, true);
            device.AddService(Data).AddCharacteristic(RawData, false, true, true).AddCharacteristic(TrendData, false, true, false);
            return device;
        }

        /// <summary>Answer frames: header byte 0 = error bit | EOT bit 1 | 2 bit sequence number in bits 2-3.</summary>
        internal static byte[][] Frames(byte[] payload, int chunkSize = 100)
        {
            // The payload is split by index, so 250 bytes with chunkSize 100 gives chunks of 100,
            // 100 and 50.
            var chunks = payload.Select((b, i) => (b, i)).GroupBy(p => p.i / chunkSize, p => p.b).Select(g => g.ToArray()).ToList();
            // For three chunks the headers are 0x00, 0x04 and 0x0A, and sequence number 4 wraps
            // back to 0. An empty payload yields no frames at all.
            return chunks.Select((chunk, seq) => new byte[] { (byte)((seq == chunks.Count - 1 ? 2 : 0) | (seq % 4) << 2), 0 }.Concat(chunk).ToArray()).ToArray();
        }

        /// <summary>
        /// The header carries the EOT bit with sequence 0 and no payload.
        /// </summary>
        internal static byte[] Ack => new byte[] { 0x02, 0x00 };

        /// <summary>
        /// The error bit and EOT make 0x03, and the error code follows.
        /// </summary>
        internal static byte[] Error(byte code) => new byte[] { 0x03, 0x00, code };

        /// <summary>
        /// Command 33 01 returns the version as NUL-terminated ASCII.
        /// </summary>
        internal static SimulatedDevice WithFirmware(this SimulatedDevice device, string version) =>
            device.Answer(new byte[] { 0x33, 0x01 }, Frames(Encoding.ASCII.GetBytes(version + "\0")));
    }
}
