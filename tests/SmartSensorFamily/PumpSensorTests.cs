using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SmartSensorFamily
{
    [Collection("Sdk")]
    public class PumpSensorTests
    {
        // Lvdau: start processed frame for the nameplate (id 4) / firmware (id 7), then a request of the processed data frame
        private static readonly byte[] StartNameplate = Hex.ToBytes("21 22 00000000");
        private static readonly byte[] RequestNameplate = Hex.ToBytes("22 00 80 08 00 00 00");
        private static readonly byte[] StartFirmware = Hex.ToBytes("21 3A 00000000");
        private static readonly byte[] RequestFirmware = Hex.ToBytes("22 00 E0 08 00 00 00");

        [Fact]
        public async Task ReadNameplate_ScannedPumpSensor_DecodesTheNameplateItSent()
        {
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "P7C0000000001");
            // 0x3D is 61, the length of Nameplate(withMotorType: true): 1 + 20 + 1 + 20 + 1 + 16 +
            // 2.
            sensor.Answer(StartNameplate, Hex.ToBytes("25 3D 00"));
            sensor.Answer(RequestNameplate, ResponseFrames(Nameplate(withMotorType: true)));

            var (nameplate, listener) = await ReadNameplateAsync(sensor, "2.1");

            Assert.Same(nameplate, listener.Read);
            Assert.Equal(PumpType.VortexPump, nameplate.Type);
            Assert.Equal("NPK 65-200", nameplate.Model);
            Assert.Equal(SpeedControlType.Fixed, nameplate.MotorType);
            Assert.Equal(400f, nameplate.Voltage);
            Assert.Equal(2900f, nameplate.Speed);
            Assert.Equal(15f, nameplate.Power);
            Assert.Equal(6, nameplate.NumberOfBlades);
            Assert.Equal(90f, nameplate.RatedFlow);
            Assert.Equal(32.5f, nameplate.HeadPressure);
            // Given firmware 2.1, nothing but the nameplate command and its request is written.
            Assert.Equal(new[] { StartNameplate, RequestNameplate }, sensor.Written);
        }

        [Fact]
        public async Task ReadNameplate_NoFirmwareGiven_ReadsItAndUsesTheLayoutOfThatFirmware()
        {
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "P7C0000000002");
            sensor.Answer(StartFirmware, Hex.ToBytes("25 0F 00"));
            sensor.Answer(RequestFirmware, Hex.ToBytes("23 00 00 00").Concat(Encoding.ASCII.GetBytes("2.0")).Concat(new byte[13]).ToArray());
            // 0x3C is 60, the nameplate without the motor type byte.
            sensor.Answer(StartNameplate, Hex.ToBytes("25 3C 00"));
            sensor.Answer(RequestNameplate, ResponseFrames(Nameplate(withMotorType: false)));

            var (nameplate, listener) = await ReadNameplateAsync(sensor, null);

            Assert.Same(nameplate, listener.Read);
            Assert.Equal("NPK 65-200", nameplate.Model);
            // When the motor type byte is absent, the nameplate decodes as Variable.
            Assert.Equal(SpeedControlType.Variable, nameplate.MotorType);
            Assert.Equal(400f, nameplate.Voltage);
            Assert.Equal(32.5f, nameplate.HeadPressure);
        }

        [Fact]
        public async Task ReadNameplate_NameplateNotSet_ListenerToldNoNameplate()
        {
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "P7C0000000003");
            // The start is answered only with this short frame and no nameplate request follows.
            // The read still returns a nameplate, which the listener gets as not set.
            sensor.Answer(StartNameplate, Hex.ToBytes("26 11"));

            var (nameplate, listener) = await ReadNameplateAsync(sensor, "2.1");

            Assert.Null(listener.Error);
            Assert.Null(listener.Read);
            Assert.Same(nameplate, listener.NotSet);
        }

        [Fact]
        public async Task SelfTest_SiliconSensorAt50Degrees_DecodesTheRawWordAsUnsigned()
        {
            var data = new List<byte> { 0x00 };                                  // flags
            data.AddRange(new byte[12]);                                         // accelerometer deflections
            // Read as a signed short, 36121 would come out as -29415.
            data.AddRange(BitConverter.GetBytes((ushort)36121));                 // Si temperature word 0x8D19: 50 °C
            data.Add(4);                                                         // BMC temperature: 25 °C
            data.AddRange(new byte[40]);                                         // microphone rms, mean, min, max, 6 SNRs
            data.AddRange(BitConverter.GetBytes(SensorUtils.ComputeChecksum(data.ToArray())));
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "P7C0000000004");
            // maintenance self test frames: header 0x84, byte count, sequence number (little endian), data
            sensor.Answer(Hex.ToBytes("84 00"), data.Chunk(16).Select((c, i) => new byte[] { 0x84, (byte)c.Length, (byte)i, 0x00 }.Concat(c).ToArray()).ToArray());
            try
            {
                var device = await SdkTestHost.DiscoverAsync(PumpSensorDeviceType.Instance, sensor.Id);
                Assert.NotNull(device);
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);

                var selfTest = await connection.ExecuteCommandAsync(PumpSensorCommands.Instance.SelfTest, new SmartSensorSelfTestRequest { FirmwareVersion = "2.1" });
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);

                Assert.InRange(selfTest.TempSi, 49.9f, 50.1f);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        private static async Task<(PumpSensorNameplate, NameplateListener)> ReadNameplateAsync(SimulatedDevice sensor, string firmwareVersion)
        {
            try
            {
                var device = await SdkTestHost.DiscoverAsync(PumpSensorDeviceType.Instance, sensor.Id);
                Assert.NotNull(device);
                Assert.Same(PumpSensorDeviceType.Instance, device.DeviceType);
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);

                var listener = new NameplateListener();
                var request = new PumpSensorNameplateReadRequest { FirmwareVersion = firmwareVersion };
                var nameplate = await connection.ExecuteCommandAsync(PumpSensorCommands.Instance.ReadNameplate, request, listener);
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);
                return (nameplate, listener);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>
        /// The pump nameplate, little endian, CRC over the rest at the end; the motor type byte exists from firmware 2.1 on.
        /// </summary>
        private static byte[] Nameplate(bool withMotorType)
        {
            var data = new List<byte> { (byte)PumpType.VortexPump };
            // The model is padded with zeros and cut to exactly 20 bytes.
            data.AddRange(Encoding.ASCII.GetBytes("NPK 65-200").Concat(new byte[20]).Take(20));
            if (withMotorType) data.Add((byte)SpeedControlType.Fixed);
            foreach (var value in new[] { 400f, 2900f, 50f, 27.5f, 15f }) data.AddRange(BitConverter.GetBytes(value));
            data.Add(6);
            foreach (var value in new[] { 90f, 10f, 80f, 32.5f }) data.AddRange(BitConverter.GetBytes(value));
            data.AddRange(BitConverter.GetBytes(SensorUtils.ComputeChecksum(data.ToArray())));
            return data.ToArray();
        }

        /// <summary>
        /// Lvdau response frames: header 0x23, status, sequence number (little endian), then up to 16 bytes of data.
        /// </summary>
        private static byte[][] ResponseFrames(byte[] data)
        {
            // (length + 15) / 16 rounds up: 61 bytes make 4 frames of 16, 16, 16 and 13.
            return Enumerable.Range(0, (data.Length + 15) / 16)
                .Select(i => new byte[] { 0x23, 0x00, (byte)i, 0x00 }.Concat(data.Skip(i * 16).Take(16)).ToArray())
                .ToArray();
        }

        private class NameplateListener : IReadNameplateListener
        {
            public PumpSensorNameplate Read { get; private set; }
            public PumpSensorNameplate NotSet { get; private set; }
            public CommandError Error { get; private set; }

            public void OnNameplateRead(PumpSensorNameplate nameplate) => Read = nameplate;
            /// <summary>
            /// The no-nameplate callback still receives the returned object; the tests check that
            /// it is the same one.
            /// </summary>
            public void OnNoNameplateSet(PumpSensorNameplate nameplate) => NotSet = nameplate;
            public void OnError(CommandError error) => Error = error;
            public void OnFail(Exception exception) => throw new Xunit.Sdk.XunitException("Command failed: " + exception);
        }
    }
}
