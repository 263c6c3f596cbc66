using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    /// <summary>
    /// Edwin bearing sensor jobs over its GATT characteristics (a sensor without the authentication characteristic needs no passkey).
    /// </summary>
    [Collection("Sdk")]
    public class EdwinJobTests
    {
        private static readonly Guid EdwinService = Guid.Parse("00001523-1212-efde-1523-785feabcd123");

        [Fact]
        public async Task ReadNameplateJob_ReturnsTheAppNameplateAndFirmwareOfTheSensor()
        {
            // Edwin() already registers the device with the simulation, so this test only removes
            // it.
            var edwin = Edwin(4321);
            var callback = new SmartSensorJobTests.ReadNameplateCallback();
            try
            {
                var info = await JobHost.SensorAsync(EdwinDeviceType.Instance, edwin.Id, SensorTypeKey.Edwin);
                _ = JobHost.Job<ReadNameplate.ISdkJob>(SensorTypeKey.Edwin).ExecuteAsync(new ReadNameplate.Parameter { WithoutAsset = info, ShowPopups = false }, callback);
                Assert.True(await callback.EndAsync(), callback.Message);
            }
            finally
            {
                BleSimulation.Remove(edwin);
            }

            Assert.Equal("3.2.8", callback.Result.FirmwareVersion);
            Assert.Equal("1480", callback.Result.Nameplate.Single(p => p.AssetPropertyType == "Bearing_NominalSpeed").AssetPropertyValue);
            // The only write is the clock, a 32-bit Unix seconds value, allowed to trail now by up
            // to 60 s.
            var clock = BitConverter.ToUInt32(edwin.Written.Single(), 0);
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - clock, 0, 60);
        }

        /// <summary>An Edwin sensor as the Edwin SDK test builds it: advertised serial, nameplate, clock and firmware revision 3.2.8.</summary>
        internal static SimulatedDevice Edwin(uint serial)
        {
            var device = new SimulatedDevice(Guid.NewGuid(), "Edwin")
                .Advertise(AdvertisementRecordType.ManufacturerSpecificData, new byte[] { 0xA5, 0xA5 }.Concat(new byte[24]).ToArray())
                .Advertise(AdvertisementRecordType.ServiceData, new byte[] { 0x34, 0x12 }.Concat(BitConverter.GetBytes(serial)).ToArray());
            device.AddService(EdwinService)
                .AddCharacteristic(Guid.Parse("00001524-1212-efde-1523-785feabcd123"), true, true, false, Nameplate(serial))
                .AddCharacteristic(Guid.Parse("00001527-1212-efde-1523-785feabcd123"), false, true, false);
            device.AddService(Guid.Parse("0000180a-0000-1000-8000-00805f9b34fb"))
                .AddCharacteristic(Guid.Parse("00002a26-0000-1000-8000-00805f9b34fb"), true, false, false, Encoding.ASCII.GetBytes("3.2.8_0042\0\0"));
            BleSimulation.Add(device);
            return device;
        }

        /// <summary>
        /// BinaryWriter always writes little endian. The layout is eight uints with the serial
        /// fifth, a 64-byte zero-padded name, four uints ending in the nominal speed 1480, two
        /// floats, six bytes and a short.
        /// </summary>
        private static byte[] Nameplate(uint serial)
        {
            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            foreach (var value in new uint[] { 1, 2, 3, 4, serial, 0, 5, 0 }) writer.Write(value);
            writer.Write(Encoding.ASCII.GetBytes("Fan bearing DE").Concat(new byte[64]).Take(64).ToArray());
            foreach (var value in new uint[] { 6, 7, 8, 1480 }) writer.Write(value);
            writer.Write(8.5f);
            writer.Write(47.5f);
            writer.Write(new byte[] { 0x22, 0x11, 0x00, 0xEE, 0xFF, 0xC0 });
            writer.Write((short)7);
            return stream.ToArray();
        }
    }
}
