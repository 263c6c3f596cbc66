using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SaltEdwin
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel with each other.
    /// </summary>
    [Collection("Sdk")]
    public class EdwinTests
    {
        private static readonly Guid EdwinService = Guid.Parse("00001523-1212-efde-1523-785feabcd123");
        private static readonly Guid NameplateId = Guid.Parse("00001524-1212-efde-1523-785feabcd123");
        private static readonly Guid HistoricalId = Guid.Parse("00001525-1212-efde-1523-785feabcd123");
        private static readonly Guid ClockId = Guid.Parse("00001527-1212-efde-1523-785feabcd123");

        [Fact]
        public async Task ScanFindsEdwinAndReadNameplateDecodesIt()
        {
            var edwin = Edwin(nameplateReadable: true);

            // The device name is the serial from the service data, not "Edwin".
            var (nameplate, listener, name) = await RunAsync(edwin, (c, l) => c.ExecuteCommandAsync(EdwinCommands.Instance.ReadNameplate, null, l));

            Assert.Equal("12345678", name);
            Assert.Same(nameplate, listener.Nameplate);
            Assert.Equal((12345678u, "Fan bearing DE", 1480u, 47.5f), (nameplate.SensorSerialNumber, nameplate.SensorDescription, nameplate.BearingNominalSpeed, nameplate.LocationLatitude));
            // The address bytes are stored in reverse: 22 11 00 EE FF C0 reads
            // "C0:FF:EE:00:11:22".
            Assert.Equal(("C0:FF:EE:00:11:22", (short)7), (nameplate.SensorAddress, nameplate.Index));
        }

        [Fact]
        public async Task ReadMeasurementsWritesTheClockAndDecodesTheTrend()
        {
            var edwin = Edwin(nameplateReadable: true);

            var (response, listener, _) = await RunAsync(edwin, (c, l) => c.ExecuteCommandAsync(EdwinCommands.Instance.ReadMeasurements, new EdwinMeasurementRequest(), l));

            Assert.Same(response, listener.Measurements);
            Assert.Equal("3.2.8", response.FirmwareVersion);
            // The blocks are stored 41 then 42; the response lists them 42, 41.
            Assert.Equal(new uint[] { 42, 41 }, response.TrendList.Select(t => t.Idx));
            var trend = response.TrendList.Single(t => t.Idx == 41);
            // The raw values scale as 4096 / 2048 = 2, 1500 / 1000 = 1.5, 2500 / 1000 = 2.5, 768 /
            // 256 = 3 and −128 / 256 = −0.5.
            Assert.Equal((1_700_000_000u, 2f, 1.5f, 2.5f, 3f, -0.5f), (trend.Timestamp, trend.AccRMS, trend.Peak, trend.VelRMS, trend.Kurtosis, trend.Skewness));
            // In the battery byte 0x80 | 87, the top bit is the brownout flag and the low seven
            // bits are the percentage.
            Assert.Equal(((byte)87, true, (sbyte)31, (byte)0x40), (trend.BatteryPercentage, trend.BrownoutDetected, trend.TemperatureBottom, trend.BearingFlags));
            // There is one progress call per trend, carrying the running count.
            Assert.Equal(new[] { 1, 2 }, listener.TrendCounts);
            // The clock write is the only write: four bytes of Unix seconds. The 30-second window
            // covers the time between the write and this check.
            var clock = BitConverter.ToUInt32(edwin.Written.Single());
            Assert.InRange(clock, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 30, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }

        [Fact]
        public async Task NameplateNotReadableReachesOnError()
        {
            var edwin = Edwin(nameplateReadable: false);

            var (nameplate, listener, _) = await RunAsync(edwin, (c, l) => c.ExecuteCommandAsync(EdwinCommands.Instance.ReadNameplate, null, l));

            Assert.Null(nameplate);
            Assert.Equal(EdwinErrorType.Permission, listener.Error.Type);
        }

        [Fact]
        public void NumberedFirmwareIsNewerThanDatedFirmware()
        {
            // A numbered version ranks above any dated one.
            Assert.True((EdwinVersion)"3.1.6" >= "2019.04.03.2");
            Assert.True((EdwinVersion)"2019.04.03.2" > "2019.01.09.1");
            // Components compare as numbers, so 10 > 8, though "10" sorts before "8" as text.
            Assert.True((EdwinVersion)"3.2.10" > "3.2.8");
            // A null version ranks below any other.
            Assert.True((EdwinVersion)null < "2019.01.09.1");
        }

        private static async Task<(T, Listener, string)> RunAsync<T>(SimulatedDevice sensor, Func<Core.Connection.IDeviceConnection, Listener, Task<T>> command)
        {
            try
            {
                var device = await SdkTestHost.DiscoverAsync(EdwinDeviceType.Instance, sensor.Id);
                Assert.NotNull(device);
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
                var listener = new Listener();
                var result = await command(connection, listener);
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);
                return (result, listener, device.Name);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>
        /// An Edwin bearing sensor: manufacturer data (26 bytes from A5A5), service data 3412 + serial 12345678; its nameplate,
        /// historical data (two trend blocks) and clock, and the firmware revision 3.2.8 in the device information service.
        /// </summary>
        private static SimulatedDevice Edwin(bool nameplateReadable)
        {
            // Manufacturer data is A5A5 and 24 zero bytes; service data is 34 12 and the serial as
            // four little-endian bytes.
            var device = new SimulatedDevice(Guid.NewGuid(), "Edwin")
                .Advertise(AdvertisementRecordType.ManufacturerSpecificData, new byte[] { 0xA5, 0xA5 }.Concat(new byte[24]).ToArray())
                .Advertise(AdvertisementRecordType.ServiceData, new byte[] { 0x34, 0x12 }.Concat(BitConverter.GetBytes(12345678u)).ToArray());
            device.AddService(EdwinService)
                .AddCharacteristic(NameplateId, nameplateReadable, true, false, Nameplate())
                .AddCharacteristic(HistoricalId, true, false, false, Trend(1_700_000_000, 41).Concat(Trend(1_700_003_600, 42)).ToArray())
                .AddCharacteristic(ClockId, false, true, false);
            device.AddService(Guid.Parse("0000180a-0000-1000-8000-00805f9b34fb"))
                .AddCharacteristic(Guid.Parse("00002a26-0000-1000-8000-00805f9b34fb"), true, false, false, Encoding.ASCII.GetBytes("3.2.8_0042\0\0"));
            BleSimulation.Add(device);
            return device;
        }

        /// <summary>
        /// 128 bytes: 8 uints with the serial fifth, a 64-byte description, and 4 uints with the
        /// bearing speed last. Then two floats with the latitude second, a 6-byte address and a
        /// short index.
        /// </summary>
        private static byte[] Nameplate()
        {
            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            foreach (var value in new uint[] { 1, 2, 3, 4, 12345678, 0, 5, 0 }) writer.Write(value);
            // Padded with zeros or cut to exactly 64 bytes.
            writer.Write(Encoding.ASCII.GetBytes("Fan bearing DE").Concat(new byte[64]).Take(64).ToArray());
            foreach (var value in new uint[] { 6, 7, 8, 1480 }) writer.Write(value);
            writer.Write(8.5f);
            writer.Write(47.5f);
            writer.Write(new byte[] { 0x22, 0x11, 0x00, 0xEE, 0xFF, 0xC0 });
            writer.Write((short)7);
            return stream.ToArray();
        }

        /// <summary>
        /// A 32-byte trend block of firmware 3.2.8: time, index, acc RMS, peak, velocity RMS, race indexes, battery, kurtosis, skewness, temperature, flags.
        /// </summary>
        private static byte[] Trend(uint timestamp, uint index)
        {
            // BinaryWriter writes little-endian; 4 + 4 + 2 + 2 + 2 + 4 + 2 + 2 + 2 + 8 = 32 bytes.
            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            writer.Write(timestamp);
            writer.Write(index);
            writer.Write((short)4096);
            writer.Write((ushort)1500);
            writer.Write((ushort)2500);
            writer.Write(new byte[] { 3, 4, 5, 0x80 | 87 });
            writer.Write((short)768);
            writer.Write((short)-128);
            writer.Write(new byte[] { 31, 0x40 });
            // Pads the block to 32 bytes.
            writer.Write(new byte[8]);
            return stream.ToArray();
        }

        private class Listener : IReadNameplateListener, IReadMeasurementsListener
        {
            public EdwinNameplate Nameplate { get; private set; }
            public EdwinMeasurementResponse Measurements { get; private set; }
            public List<int> TrendCounts { get; } = new List<int>();
            public EdwinError Error { get; private set; }

            public void OnNameplateRead(EdwinNameplate nameplate) => Nameplate = nameplate;
            public void OnResult(EdwinMeasurementResponse result) => Measurements = result;
            public void OnTrendProgress(EdwinTrend measurement, int count) => TrendCounts.Add(count);
            public void OnError(EdwinError error) => Error = error;
            public void OnFail(Exception exception) => throw new Xunit.Sdk.XunitException("Command failed: " + exception);
            public void OnSelfTestComplete(EdwinSelfTestData data) { }
            public void OnReadTrendOnDemandComplete(bool isSuccess) { }
            public void OnResult(object result) { }
            public void OnEvent(FlowEventType eventType, object payload = null) { }
            public void OnStepFail(string stepKey, Exception exception) { }
        }
    }
}
