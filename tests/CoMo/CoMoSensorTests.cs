using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;
using Xunit;
using static DRAVEVIO.Connectivity.SDK.Tests.CoMo.CoMoDevices;
using Motor = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using Pump = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using OG = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Tests.CoMo
{
    [Collection("Sdk")]
    public class CoMoSensorTests
    {
        /// <summary>
        /// The tests below encode this nameplate and expect to decode it back. Configurations 2 and
        /// 3 stay at their defaults.
        /// </summary>
        private static readonly CoMoMotorNameplate MotorNameplate = new CoMoMotorNameplate
        {
            MotorName = "M3BP 315", SerialNumber = "SN-4711", MotorType = MotorType.Induction, DsBearing = "6316", NdsBearing = "6313", DsBpfo = 3.1f,
            MotorConfig1 = new CoMoMotorConfiguration { Power = 110, LineFrequency = 50, Voltage = 400, Current = 190, Speed = 1485, PowerFactor = 0.86f },
            MotorConfig2 = new CoMoMotorConfiguration(), MotorConfig3 = new CoMoMotorConfiguration()
        };

        [Fact]
        public async Task ScanFindsEachCoMoSensor()
        {
            // In the new format, profile 1 is motor and 2 is pump. The OG sensor advertises
            // profile 0 with variant 3.
            var devices = new[]
            {
                NewFormat("CoMoBase", 1, 1), OldFormat("CoMoLight", 1, 7), NewFormat("CoMoPump", 2, 2), NewFormat("CoMoOG", 0, 3)
            };

            var seen = await CoMoSdk.ScanAsync(devices, CoMoMotorDeviceType.Instance, CoMoPumpDeviceType.Instance, CoMoOGDeviceType.Instance);

            // Exactly four entries are expected, so a sensor that matched a second device type
            // would make the sets differ.
            Assert.Equal(new HashSet<(string, DeviceType, string)>
            {
                ("CoMoBase", CoMoMotorDeviceType.Instance, CoMoDeviceType.HardwareTypes.HighPerformance),
                ("CoMoLight", CoMoMotorDeviceType.Instance, CoMoDeviceType.HardwareTypes.StandardPerformance),
                ("CoMoPump", CoMoPumpDeviceType.Instance, CoMoDeviceType.HardwareTypes.StandardPerformance),
                ("CoMoOG", CoMoOGDeviceType.Instance, CoMoDeviceType.HardwareTypes.OG),
            }, seen);
        }

        [Fact]
        public async Task MotorReadNameplateDecodesTheAnswer()
        {
            // Command 13 00 answers with the encoded nameplate, so this is a full encode and
            // decode round trip.
            var device = NewFormat("CoMoNp", 1, 1).Answer(new byte[] { 0x13, 0x00 }, Frames(CoMoMotorEncoder.EncodeNameplate(MotorNameplate)));
            var listener = new Listener();

            var nameplate = await CoMoSdk.RunAsync(device, CoMoMotorDeviceType.Instance, c => c.ExecuteCommandAsync(CoMoMotorCommands.Instance.ReadNameplate, null, listener));

            Assert.Equal(("M3BP 315", "SN-4711", "6316", 400f, 1485f), (nameplate.MotorName, nameplate.SerialNumber, nameplate.DsBearing, nameplate.MotorConfig1.Voltage, nameplate.MotorConfig1.Speed));
            // The listener receives the same instance that the command returns.
            Assert.Same(nameplate, listener.Results.Single());
        }

        [Fact]
        public async Task MotorReadMeasurementsDecodesTrendsNameplateAndBattery()
        {
            // The two trends are one hour (3600 s) apart.
            var trends = Trend(1700000000, 1482.5f, 41.5f).Concat(Trend(1700003600, 1490f, 43f)).ToArray();
            var device = NewFormat("CoMoMeas", 1, 1).WithFirmware("5.7.0")
                .Answer(new byte[] { 0x43, 0x00 }, Frames(BitConverter.GetBytes(3.25f)))
                .Answer(new byte[] { 0x13, 0x00 }, Frames(CoMoMotorEncoder.EncodeNameplate(MotorNameplate)))
                .Answer(new byte[] { 0x52, 0x00 }, Ack)
                .Answer(new byte[] { 0x03, 0x00, 0x65, 0x53, 0xF1, 0x00 }, Frames(trends, 180));
            var listener = new Listener();
            // The current time is 1700007200000 ms, which is two hours after the first trend.
            var request = new CoMoMeasurementsRequest { CurrentUnixTimeMillis = 1700007200000, LastMeasurementUnixTimeSeconds = 1700000000 };

            var response = await CoMoSdk.RunAsync(device, CoMoMotorDeviceType.Instance, c => c.ExecuteCommandAsync(CoMoMotorCommands.Instance.ReadMeasurements, request, listener));

            Assert.Equal(("5.7.0", 3.25f, "M3BP 315"), (response.FirmwareVersion, response.BatteryVoltage, response.Nameplate.MotorName));
            Assert.Equal(new[] { (1700000000u, 1482.5f, 41.5f), (1700003600u, 1490f, 43f) }, response.Trends.Select(t => (t.DateTime, t.Speed, t.SkinTemperature)));
            // This checks the Half 0.5 that Trend writes at offset 6.
            Assert.Equal(0.5f, response.Trends.First().VibrationKpi.RmsVelNB.X);
            // Other results may reach the listener first, so only the last one is checked.
            Assert.Same(response, listener.Results.Last());
        }

        [Fact]
        public async Task PumpReadNameplateDecodesTheAnswer()
        {
            // The nameplate is encoded for the same firmware the device reports below.
            var sent = new CoMoPumpNameplate { Model = "NB 65-200", Type = PumpType.Centrifugal, Voltage = 400, RatedPumpFlow = 55.5f, DeBearingNumber = "6309", FluidType = FluidType.Water, SolidContent = true, RatedPumpSpeed = 2900 };
            var device = NewFormat("CoMoPumpNp", 2, 2).WithFirmware("5.4.1")
                .Answer(new byte[] { 0x13, 0x00 }, Frames(CoMoPumpEncoder.EncodeNameplate(sent, "5.4.1")));
            var listener = new Listener();

            var nameplate = await CoMoSdk.RunAsync(device, CoMoPumpDeviceType.Instance, c => c.ExecuteCommandAsync(CoMoPumpCommands.Instance.ReadNameplate, new CoMoPumpNameplateReadRequest(), listener));

            Assert.Equal(("NB 65-200", 400f, 55.5f, "6309", true, 2900), (nameplate.Model, nameplate.Voltage, nameplate.RatedPumpFlow, nameplate.DeBearingNumber, nameplate.SolidContent, nameplate.RatedPumpSpeed));
            Assert.Same(nameplate, listener.Results.Single());
        }

        [Fact]
        public async Task OGReadWirelessHartSettingsDecodesTheAnswers()
        {
            // The tag is zero-padded to 32 bytes and is expected back without the padding.
            var tagName = new byte[32];
            System.Text.Encoding.ASCII.GetBytes("PUMP-TAG-07").CopyTo(tagName, 0);
            var device = NewFormat("CoMoOGWh", 0, 3)
                .Answer(new byte[] { 0x23, 0x00 }, Frames(new byte[] { 0x00, 0x1B, 0x1E, 0xF9, 0x81, 0x26 }))
                .Answer(new byte[] { 0x23, 0x02 }, Frames(new byte[] { 0x39, 0x05 }))
                .Answer(new byte[] { 0x23, 0x03 }, Frames(Enumerable.Range(0, 16).Select(i => (byte)(0x10 + i)).ToArray()))
                .Answer(new byte[] { 0x23, 0x04 }, Frames(tagName, 20));
            var listener = new Listener();

            var settings = await CoMoSdk.RunAsync(device, CoMoOGDeviceType.Instance, c => c.ExecuteCommandAsync(CoMoOGCommands.Instance.ReadWirelessHartSettings, null, listener));

            Assert.Equal(new byte[] { 0x00, 0x1B, 0x1E, 0xF9, 0x81, 0x26 }, settings.WHMac);
            Assert.Equal(((ushort?)1337, "101112131415161718191A1B1C1D1E1F", "PUMP-TAG-07"), (settings.NetworkID, settings.NetworkJoinKey, settings.NetworkTagName));
            Assert.Same(settings, listener.Results.Single());
        }

        [Fact]
        public async Task SensorErrorReachesOnError()
        {
            var device = NewFormat("CoMoErr", 1, 1).Answer(new byte[] { 0x13, 0x00 }, Error((byte)CoMoErrorCode.NotAuthenticated));
            var listener = new Listener();

            var nameplate = await CoMoSdk.RunAsync(device, CoMoMotorDeviceType.Instance, c => c.ExecuteCommandAsync(CoMoMotorCommands.Instance.ReadNameplate, null, listener));

            // After an error answer, the command returns null and reports through OnError only.
            Assert.Null(nameplate);
            var error = Assert.Single(listener.Errors);
            Assert.Equal((CoMoErrorType.ResponseError, CoMoErrorCode.NotAuthenticated), (error.Type, error.CommandErrorCode));
        }

        [Fact]
        public async Task SensorWithoutNameplateReportsNoNameplateSet()
        {
            // A NoData answer is not treated as an error. It is reported as a missing nameplate.
            var device = NewFormat("CoMoNoNp", 1, 1).Answer(new byte[] { 0x13, 0x00 }, Error((byte)CoMoErrorCode.NoData));
            var listener = new Listener();

            await CoMoSdk.RunAsync(device, CoMoMotorDeviceType.Instance, c => c.ExecuteCommandAsync(CoMoMotorCommands.Instance.ReadNameplate, null, listener));

            Assert.Equal(new[] { "NoNameplateSet" }, listener.Results);
            Assert.Empty(listener.Errors);
        }

        /// <summary>A motor trend of firmware 5.7.0 (563 bytes): time, vibration KPIs (RMS velocity first), flux KPIs, speed, halfs, time index, health, CRC.</summary>
        private static byte[] Trend(uint time, float speed, float skinTemperature)
        {
            // Layout: time (4 bytes) at 0, a Half at 6, speed (float) at 542, skin temperature
            // (Half) at 554, and the 2-byte checksum at 561.
            var trend = new byte[563];
            BitConverter.GetBytes(time).CopyTo(trend, 0);
            BitConverter.GetBytes((Half)0.5f).CopyTo(trend, 6);
            BitConverter.GetBytes(speed).CopyTo(trend, 542);
            BitConverter.GetBytes((Half)skinTemperature).CopyTo(trend, 554);
            // The checksum goes last because it covers bytes 0 to 560 after every field has been
            // written.
            BitConverter.GetBytes(CoMoSensorUtils.ComputeChecksum(trend.Take(561).ToArray())).CopyTo(trend, 561);
            return trend;
        }

        /// <summary>
        /// One listener serves every test, so callbacks no test checks have empty bodies.
        /// </summary>
        private class Listener : Motor.IReadNameplateListener, Motor.IReadMeasurementsListener, Pump.IReadNameplateListener, OG.IReadWHSettingsListener
        {
            public List<object> Results { get; } = new List<object>();
            public List<CoMoError> Errors { get; } = new List<CoMoError>();
            public List<Exception> Fails { get; } = new List<Exception>();

            public void OnNameplateRead(CoMoMotorNameplate nameplate) => Results.Add(nameplate);
            /// <summary>
            /// Records a marker instead of the nameplate, so a test can tell this callback from
            /// OnNameplateRead.
            /// </summary>
            public void OnNoNameplateSet(CoMoMotorNameplate nameplate) => Results.Add("NoNameplateSet");
            public void OnNameplateRead(CoMoPumpNameplate nameplate) => Results.Add(nameplate);
            public void OnNoNameplateSet(CoMoPumpNameplate nameplate) => Results.Add("NoNameplateSet");
            public void OndWHSettingsReadSuccess(CoMoOGWirelessHartSettings whSettings) => Results.Add(whSettings);
            public void OnResult(CoMoMotorMeasurementsResponse result) => Results.Add(result);
            public void OnResultUpToDate(CoMoMotorMeasurementsResponse measurements) => Results.Add("UpToDate");
            public void OnResult(CoMoOGWirelessHartSettings result) => Results.Add(result);
            public void OnBatteryRead(float batteryVoltage) { }
            public void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix) { }
            public void OnReadTrendOnDemandComplete(bool isSuccess) { }
            public void OnSelfTestComplete(CoMoSelfTest result) { }
            public void OnEvent(FlowEventType eventType, object payload = null) { }
            public void OnStepFail(string stepKey, Exception exception) { }
            public void OnError(CoMoError error) => Errors.Add(error);
            public void OnFail(Exception exception) => Fails.Add(exception);
        }
    }
}
