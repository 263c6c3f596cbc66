using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Sdk
{
    /// <summary>
    /// Reads the nameplate from a simulated motor sensor through discovery, a connection and the
    /// ReadNameplate command.
    /// </summary>
    public class SmartSensorNameplateTests
    {
        // Lvdau: start processed frame for the nameplate (id 4), then a request of the processed data frame
        private static readonly byte[] StartNameplate = Hex.ToBytes("21 22 00000000");
        private static readonly byte[] RequestNameplate = Hex.ToBytes("22 00 80 08 00 00 00");

        [Fact]
        public async Task ReadNameplate_ScannedMotorSensor_DecodesTheNameplateItSent()
        {
            // Each test uses its own ID and name, so a device left over from another test cannot
            // answer.
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "S7C0000000001");
            sensor.Answer(StartNameplate, Hex.ToBytes("25 00 0C"));
            // The request is answered with the whole nameplate, split into response frames.
            sensor.Answer(RequestNameplate, ResponseFrames(Nameplate()));

            var (nameplate, listener) = await ReadNameplateAsync(sensor);

            Assert.NotNull(nameplate);
            // The command returns the same instance it hands to the listener.
            Assert.Same(nameplate, listener.Read);
            Assert.Equal("M3BP 315 SMC 4", nameplate.MotorName);
            Assert.Equal("3GZF500730-123", nameplate.SerialNumber);
            Assert.Equal(MotorType.Synchronous, nameplate.MotorType);
            Assert.Equal(1, nameplate.SelectedMotorConfig);
            Assert.Equal(110f, nameplate.MotorConfig1.Power);
            Assert.Equal(1485f, nameplate.MotorConfig1.Speed);
            Assert.Equal(400f, nameplate.MotorConfig2.Voltage);
            Assert.Equal("6316", nameplate.DsBearing);
            // NdsBsf reads back the last of the three floats that follow "6313".
            Assert.Equal(3.58f, nameplate.NdsBsf);
            // Exactly these two writes, in this order: no retry and no further request.
            Assert.Equal(new[] { StartNameplate, RequestNameplate }, sensor.Written);
        }

        [Fact]
        public async Task ReadNameplate_SensorAnswersError_ListenerGetsTheSensorError()
        {
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "S7C0000000002");
            sensor.Answer(StartNameplate, Hex.ToBytes("26 0B"));

            var (nameplate, listener) = await ReadNameplateAsync(sensor);

            Assert.Null(nameplate);
            Assert.Null(listener.Read);
            Assert.Equal(CommandErrorType.Lvdau, listener.Error.Type);
            Assert.Equal(307, listener.Error.Code);
        }

        [Fact]
        public async Task ReadNameplate_NameplateNotSet_ListenerToldNoNameplate()
        {
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "S7C0000000003");
            sensor.Answer(StartNameplate, Hex.ToBytes("26 11"));

            var (nameplate, listener) = await ReadNameplateAsync(sensor);

            Assert.Null(listener.Error);
            // The command returns whatever it passed to OnNoNameplateSet, and no error is
            // reported.
            Assert.Same(nameplate, listener.NotSet);
        }

        private static async Task<(SmartSensorNameplate, NameplateListener)> ReadNameplateAsync(SimulatedDevice sensor)
        {
            try
            {
                var device = await SdkTestHost.DiscoverAsync(SmartSensorDeviceType.Instance, sensor.Id);
                Assert.NotNull(device);
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
                Assert.NotNull(connection);

                var listener = new NameplateListener();
                var nameplate = await connection.ExecuteCommandAsync(SmartSensorCommands.Instance.ReadNameplate, null, listener);
                // Closed before returning, so no connection to the device stays open into the next
                // test.
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);
                return (nameplate, listener);
            }
            finally
            {
                // Removed even when an assertion fails, so later scans do not find this device.
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>
        /// The 179 bytes a motor sensor keeps as nameplate: big endian, CRC over the rest at the end.
        /// </summary>
        private static byte[] Nameplate()
        {
            var data = new List<byte>();
            // Pads with zero bytes or cuts to exactly size bytes, so every later field keeps its
            // offset whatever the text length.
            void Text(string s, int size) => data.AddRange(Encoding.UTF8.GetBytes(s).Concat(new byte[size]).Take(size));
            // BitConverter uses the machine's byte order. Reversing it gives big endian on a
            // little-endian machine.
            void Float(float f) => data.AddRange(BitConverter.GetBytes(f).Reverse());

            Text("M3BP 315 SMC 4", 40);
            Text("3GZF500730-123", 20);
            data.Add(0b0010_0111); // retrofit, editable, config 1, synchronous
            // three motor configs: power, line frequency, voltage, current, speed, power factor
            foreach (var value in new[] { 110f, 50f, 690f, 112f, 1485f, 0.86f, 90f, 50f, 400f, 160f, 1480f, 0.85f, 0f, 0f, 0f, 0f, 0f, 0f })
                Float(value);
            Text("6316", 10);
            Float(3.07f); Float(4.93f); Float(2.01f);
            Text("6313", 10);
            Float(3.06f); Float(4.94f); Float(3.58f);

            // 40 + 20 + 1 + 18 × 4 + 2 × (10 + 3 × 4) = 177 bytes covered by the CRC, plus its 2
            // bytes = 179.
            var crc = SensorUtils.ComputeChecksum(data.ToArray());
            // The CRC goes high byte first, like the rest of the big-endian layout.
            data.Add((byte)(crc >> 8));
            data.Add((byte)crc);
            return data.ToArray();
        }

        /// <summary>
        /// Lvdau response frames: header 0x23, status, sequence number (little endian), then up to 16 bytes of data.
        /// </summary>
        private static byte[][] ResponseFrames(byte[] data)
        {
            // 179 bytes give (179 + 15) / 16 = 12 frames, the last one carrying 179 − 176 = 3
            // bytes. The sequence number's high byte stays 0, which allows up to 256 frames.
            return Enumerable.Range(0, (data.Length + 15) / 16)
                .Select(i => new byte[] { 0x23, 0x00, (byte)i, 0x00 }.Concat(data.Skip(i * 16).Take(16)).ToArray())
                .ToArray();
        }

        private class NameplateListener : IReadNameplateListener
        {
            public SmartSensorNameplate Read { get; private set; }
            public SmartSensorNameplate NotSet { get; private set; }
            public CommandError Error { get; private set; }

            public void OnNameplateRead(SmartSensorNameplate nameplate) => Read = nameplate;
            public void OnNoNameplateSet(SmartSensorNameplate nameplate) => NotSet = nameplate;
            public void OnError(CommandError error) => Error = error;
            /// <summary>
            /// Throws so the test fails, instead of leaving all three properties null.
            /// </summary>
            public void OnFail(Exception exception) => throw new Xunit.Sdk.XunitException("Command failed: " + exception);
        }
    }
}
