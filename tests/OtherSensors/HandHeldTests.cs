using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensor.HandHeld.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.OtherSensors
{
    public class HandHeldTests
    {
        private const float SampleRate = 100f;
        private const float ScaleM1 = 0.001f, ScaleM2 = 0.0005f; // g per count of the high end accelerometers

        [Fact]
        public async Task AdvancedMeasurement_ScannedHandHeld_ComputesRmsFromTheSamplesItSent()
        {
            var sensor = HandHeld("SSHH0001");
            sensor.Answer(Ascii(":NS\r"), Ascii(":NS\r"));
            sensor.Answer(Ascii(":GS\r"), Ascii(":GS03030E00\r"));   // full commissioning scenario, results ready
            sensor.Answer(Ascii(":PR\r"), Ascii(":PR\r"));
            sensor.Answer(Ascii(":GV024100\r"), Ascii(":VV03410000000050\r")); // battery 80 %
            // Variables 0x0C to 0x17 plus 0x54 and 0x55, each for modules 0 to 2, read back as
            // variable + module / 4. So 0x0C for module 1 is 12.25 and 0x55 for module 2 is 85.5.
            foreach (var variable in Enumerable.Range(0x0C, 12).Concat(new[] { 0x54, 0x55 }))
                for (var module = 0; module < 3; module++)
                    sensor.Answer(Ascii($":GV02{variable:X2}{module:X2}\r"), Ascii($":VV03{variable:X2}{module:X2}{FloatHex(variable + module / 4f)}\r"));
            // Type 0 carries the measurement information; types 1 and 2 carry the samples of
            // modules 1 and 2.
            Serve(sensor, 0, 0, MeasurementInformation());
            Serve(sensor, 1, 1, Sine(2000, 20));   // 2 g at 20 Hz
            Serve(sensor, 2, 2, Sine(1000, 37.5)); // 0.5 g at 37.5 Hz
            // 768 zero bytes, served as two pages at offsets 0 and 512.
            Serve(sensor, 5, 0, new byte[64 * 6 * 2]);

            var (measurement, listener) = await MeasureAsync(sensor);

            Assert.Null(listener.Error);
            Assert.Same(measurement, listener.Measurement);
            Assert.Equal(ShowOffState.ResultsReady, listener.State.State);
            Assert.Equal(80, listener.Battery);
            Assert.Equal(0x16, measurement.TemperatureNDE);
            Assert.Equal(0x0C + 0.25f, measurement.RMSVelocityXM1);
            Assert.Equal(0x55 + 0.5f, measurement.HighFrequencyCrestFactorM2);
            // Peak g is counts times scale: 2000 × 0.001 = 2 g and 1000 × 0.0005 = 0.5 g, so the
            // RMS values are about 1.414 and 0.354.
            Assert.Equal(2 / Math.Sqrt(2), measurement.AccelerationHorizontalM1, 0.03);
            Assert.Equal(0.5 / Math.Sqrt(2), measurement.AccelerationHorizontalM2, 0.03);
            // Velocity is acceleration over 2πf with g = 9806.65 mm/s². For M1, 19613.3 / 125.66 ≈
            // 156.1 peak, about 110.4 RMS; for M2 about 14.7.
            Assert.Equal(2 * 9806.65 / (2 * Math.PI * 20) / Math.Sqrt(2), measurement.VelocityHorizontalM1, 1.5);
            Assert.Equal(0.5 * 9806.65 / (2 * Math.PI * 37.5) / Math.Sqrt(2), measurement.VelocityHorizontalM2, 0.5);
            // Here that is the M1 velocity, the larger of the two.
            Assert.Equal(measurement.VelocityHorizontalM1, measurement.OverallVibration);
        }

        [Fact]
        public async Task AdvancedMeasurement_SensorAnswersError_ListenerGetsTheError()
        {
            var sensor = HandHeld("SSHH0002");
            sensor.Answer(Ascii(":NS\r"), Ascii(":ER01\r"));

            var (measurement, listener) = await MeasureAsync(sensor);

            Assert.Null(measurement);
            Assert.Equal(HandHeldErrorType.Generic, listener.Error.Type);
        }

        private static SimulatedDevice HandHeld(string name)
        {
            var sensor = new SimulatedDevice(Guid.NewGuid(), name);
            sensor.AddService(Guid.Parse("c9aa7570-62aa-478e-bc92-e07ae9c91633"))
                .AddCharacteristic(Guid.Parse("0000fe80-0000-1000-8000-00805f9b34fb"), false, true, false)
                .AddCharacteristic(Guid.Parse("0000fe81-0000-1000-8000-00805f9b34fb"), false, false, true);
            BleSimulation.Add(sensor);
            return sensor;
        }

        private static async Task<(HandHeldMeasurement, MeasurementListener)> MeasureAsync(SimulatedDevice sensor)
        {
            try
            {
                var device = await SdkTestHost.DiscoverAsync(HandHeldDeviceType.Instance, sensor.Id);
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
                var listener = new MeasurementListener();
                var request = new HandHeldMeasurementRequest { Type = HandHeldMeasurementRequestType.Full };
                var measurement = await connection.ExecuteCommandAsync(HandHeldCommands.Instance.ReadMeasurements, request, listener);
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);
                return (measurement, listener);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>
        /// Answers the "get last measurement" pages of a raw data type (512 bytes each) with escaped frames in 20 byte notifications.
        /// </summary>
        internal static void Serve(SimulatedDevice sensor, int type, byte module, byte[] data)
        {
            // Math.Max gives an empty payload one page, an empty frame at offset 0.
            for (var page = 0; page < Math.Max(data.Length, 1); page += 512)
            {
                var frame = Frame(module, data.Skip(page).Take(512).ToArray());
                // Rounds up, so a 33-byte frame needs two notifications.
                var notifications = Enumerable.Range(0, (frame.Length + 19) / 20).Select(i => frame.Skip(i * 20).Take(20).ToArray()).ToArray();
                // The request names the type in two hex digits and the page offset in six: type 5,
                // page 512 is ":GL0205000200\r".
                sensor.Answer(Ascii($":GL02{type:X2}{page:X6}\r"), notifications);
            }
        }

        /// <summary>
        /// ":GL", module, size, data, LRC (0x1A xor the bytes after the header), CR; 0x1B, ':' and CR escaped after the header.
        /// </summary>
        private static byte[] Frame(byte module, byte[] data)
        {
            // The size takes three big-endian bytes: 512 is 00 02 00.
            var body = new List<byte> { module, (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length };
            body.AddRange(data);
            // The LRC covers the unescaped module, size and data; it is part of the body, so it is
            // escaped itself when needed.
            body.Add(body.Aggregate((byte)0x1A, (lrc, b) => (byte)(lrc ^ b)));
            var frame = new List<byte>(Ascii(":GL"));
            foreach (var b in body)
            {
                // 0x1B is escaped too, otherwise a data byte 0x1B could not be told from an
                // escape.
                if (b == 0x1B) frame.AddRange(new byte[] { 0x1B, 0x01 });
                else if (b == (byte)':') frame.AddRange(new byte[] { 0x1B, 0x02 });
                else if (b == (byte)'\r') frame.AddRange(new byte[] { 0x1B, 0x03 });
                else frame.Add(b);
            }
            frame.Add((byte)'\r');
            return frame.ToArray();
        }

        internal static byte[] MeasurementInformation()
        {
            // Layout: "SHOW", 6 bytes, 11 zero bytes, 18 floats and 12 ints, then 5 bytes. That is
            // 146 bytes in all, one page.
            var data = new List<byte>(Ascii("SHOW"));
            data.AddRange(new byte[] { 26, 12, 10, 9, 30, 0 });
            data.AddRange(new byte[4 + 4 + 1 + 2]);
            var scales = new float[18];
            // Only these two scales are set; the acceleration asserts rely on them.
            scales[8] = ScaleM1;
            scales[9] = ScaleM2;
            foreach (var scale in scales) data.AddRange(BitConverter.GetBytes(scale));
            // high end M1 base/divider, low end optical base, low end base/acc divider/mag divider, high end M2 base/divider, 4 unused
            foreach (var value in new[] { 419, 1000, 0, 419, 2000, 20000, 419, 1000, 0, 0, 0, 0 }) data.AddRange(BitConverter.GetBytes(value));
            data.AddRange(new byte[] { 1, 1, 1, 1, 0 });
            return data.ToArray();
        }

        /// <summary>
        /// 512 unsigned 16 bit samples (7 s at 100 Hz, rounded down to a power of 2) of a sine around the middle of the range.
        /// </summary>
        internal static byte[] Sine(int amplitude, double frequency)
        {
            // Samples sit around 32768, so amplitudes up to 32767 stay within a ushort. 512
            // samples make 1024 bytes, two pages. Both test frequencies are below half the 100 Hz
            // rate.
            return Enumerable.Range(0, 512)
                .SelectMany(n => BitConverter.GetBytes((ushort)(32768 + Math.Round(amplitude * Math.Sin(2 * Math.PI * frequency * n / SampleRate)))))
                .ToArray();
        }

        /// <summary>
        /// Gives big-endian hex of the float on a little-endian machine: 1.0f gives "3F800000".
        /// </summary>
        internal static string FloatHex(float value) => BitConverter.ToString(BitConverter.GetBytes(value).Reverse().ToArray()).Replace("-", "");

        private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);

        private class MeasurementListener : IReadMeasurementsListener
        {
            public HandHeldMeasurement Measurement { get; private set; }
            public HandHeldSensorState State { get; private set; }
            public byte Battery { get; private set; }
            public HandHeldError Error { get; private set; }
            public void OnStateRead(HandHeldSensorState state) => State = state;
            public void OnTemperatureRead(ObjectTemperature temperature) { }
            public void OnMeasurementRead(HandHeldMeasurement measurement) => Measurement = measurement;
            public void OnBatteryPercentageRead(byte batteryPercentage) => Battery = batteryPercentage;
            public void OnError(HandHeldError error) => Error = error;
            public void OnFail(Exception exception) => throw new Xunit.Sdk.XunitException("Command failed: " + exception);
        }
    }
}
