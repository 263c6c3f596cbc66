using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Ultra.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Ultra.Configurations;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SaltEdwin
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, which matters because every test here
    /// adds devices to and removes them from the shared BleSimulation.
    /// </summary>
    [Collection("Sdk")]
    public class SaltTests
    {
        /// <summary>
        /// These are hardware type codes. Salt shifts them into the high nibble of manufacturer
        /// byte 8, so Star advertises 0x10 and Ultra 0x30.
        /// </summary>
        private const byte Star = 0x1, Ultra = 0x3;

        [Fact]
        public async Task ScanFindsStarAndUltraByTheirHardwareByte()
        {
            // Distinct last MAC bytes give distinct names. 0x11 becomes "SALTA1B2C3D4E511", which
            // is "SALT" followed by the six MAC bytes in hex.
            var star = Salt(Star, 0x11);
            var ultra = Salt(Ultra, 0x12);
            try
            {
                var foundStar = await SdkTestHost.DiscoverAsync(SALTStarDeviceType.Instance, star.Id);
                var foundUltra = await SdkTestHost.DiscoverAsync(SALTUltraDeviceType.Instance, ultra.Id);

                Assert.Equal((SALTStarDeviceType.Instance, "Star", "SALTA1B2C3D4E511"), (foundStar.DeviceType, foundStar.HardwareType, foundStar.Name));
                Assert.Equal((SALTUltraDeviceType.Instance, "Ultra", "SALTA1B2C3D4E512"), (foundUltra.DeviceType, foundUltra.HardwareType, foundUltra.Name));
            }
            finally
            {
                // The devices are removed in finally so that a failed assertion does not leave
                // them advertising into later tests.
                BleSimulation.Remove(star);
                BleSimulation.Remove(ultra);
            }
        }

        [Fact]
        public async Task UltraReadNameplateDecodesCartridgeAndSchedule()
        {
            // Each Answer pairs a written frame with the frames sent back. Frame("01", "0102") is
            // the ASCII text "Helloperma010000020102": the body has 4 hex digits, so its length
            // field is 2.
            var ultra = Salt(Ultra, 0x21)
                .Answer(Frame("01", "0102"), Frame("02", "020203"))       // LC size: LC1000
                .Answer(Frame("01", "0103"), Frame("02", "02038C"));      // time setting: 12 weeks

            var (nameplate, listener) = await RunAsync(ultra, SALTUltraDeviceType.Instance,
                (c, l) => c.ExecuteCommandAsync(SALTUltraCommands.Instance.ReadNameplate, null, l));

            Assert.Same(nameplate, listener.Nameplate);
            Assert.Equal(SALTCartridgeSize.LC1000, nameplate.CartridgeSize);
            Assert.Equal((SALTLubricationRecurrence.Weeks, (byte)12), (nameplate.LubricationSchedule.LubricationRecurrence, nameplate.LubricationSchedule.TimeValue));
        }

        [Fact]
        public async Task StarReadMeasurementsJoinsFirmwareFramesAndTrendFromAdvertisement()
        {
            var firmware = Frame("02", "060A" + Hex("V1.07"));
            // The firmware reply is 32 bytes (10 + 2 + 6 + 14) and is sent as parts of 20 and 12.
            // Twenty bytes is a notification payload at the default ATT MTU of 23, so the read
            // only passes if the two parts are joined into one frame.
            var star = Salt(Star, 0x31).Answer(Frame("01", "010A"), firmware.Take(20).ToArray(), firmware.Skip(20).ToArray());

            var (response, listener) = await RunAsync(star, SALTStarDeviceType.Instance,
                (c, l) => c.ExecuteCommandAsync(SALTStarCommands.Instance.ReadMeasurements, new SALTMeasurementsRequest(), l));

            Assert.Same(response, listener.Measurements);
            // The frame carries "V1.07", while the expected version has no leading V.
            Assert.Equal("1.07", response.FirmwareVersion);
            // Every trend field comes from the advertisement built by Salt, not from a reply. Tx
            // power 0xFC read signed is -4, and fill level bytes EE 02 read little-endian give
            // 0x02EE = 750. Run time is byte 9 and status is byte 11. The timestamp bytes 5F 5E 10
            // 00 are read big-endian.
            var trend = response.Trend;
            Assert.Equal(((sbyte)-4, (ushort)750, (byte)9, (byte)0x41, 0x5F5E1000u), (trend.TxPowerLevel, trend.FillLevel, trend.RunTime, trend.DeviceStatus, trend.Timestamp));
        }

        [Fact]
        public async Task StarPurgeReportsEachStatusUntilFinished()
        {
            // The FF reply adds no status. Each of the three 02 frames adds one, with raw values
            // 01, 02 and 04 in that order.
            var star = Salt(Star, 0x41).Answer(Frame("0E", ""),
                Frame("FF", ""), Frame("02", "021801"), Frame("02", "021802"), Frame("02", "021804"));

            var (purged, listener) = await RunAsync(star, SALTStarDeviceType.Instance,
                (c, l) => c.ExecuteCommandAsync(SALTStarCommands.Instance.StartPurge, null, l));

            Assert.True(purged);
            Assert.Equal(new[] { SALTPurgeStatus.Purge1, SALTPurgeStatus.Purge2, SALTPurgeStatus.Finished }, listener.PurgeStatuses);
            // The replies need no answer from the phone, so only the purge frame is written.
            Assert.Equal(new[] { Frame("0E", "") }, star.Written);
        }

        [Fact]
        public async Task PurgeOnBlockedSensorReachesOnErrorAndCancels()
        {
            // The body after 07 is the block time in little-endian: 2C 01 is 0x012C = 300.
            var star = Salt(Star, 0x51).Answer(Frame("0E", ""), Frame("05", "072C01"));   // PIN: blocked for 300 s

            var (purged, listener) = await RunAsync(star, SALTStarDeviceType.Instance,
                (c, l) => c.ExecuteCommandAsync(SALTStarCommands.Instance.StartPurge, null, l));

            Assert.False(purged);
            Assert.Equal(SALTErrorType.Auth, listener.Error.Type);
            Assert.Equal((ushort)300, listener.BlockTime);
            // After the blocked reply exactly one more frame is written, command 10 with an empty
            // body.
            Assert.Equal(new[] { Frame("0E", ""), Frame("10", "") }, star.Written);
        }

        /// <summary>
        /// This discovers the sensor, connects, runs the command with a fresh listener and closes
        /// the connection. The sensor is removed from the simulation even when a step throws.
        /// </summary>
        private static async Task<(T, Listener)> RunAsync<T>(SimulatedDevice sensor, DeviceType deviceType, Func<IDeviceConnection, Listener, Task<T>> command)
        {
            try
            {
                var device = await SdkTestHost.DiscoverAsync(deviceType, sensor.Id);
                Assert.NotNull(device);
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
                var listener = new Listener();
                var result = await command(connection, listener);
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);
                return (result, listener);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>
        /// A SALT frame as the sensor and the phone exchange it: ASCII "Helloperma", command, body length (3 bytes), body; all hex text.
        /// </summary>
        internal static byte[] Frame(string command, string body) =>
            Encoding.ASCII.GetBytes("Helloperma" + command + (body.Length / 2).ToString("X6") + body);

        internal static string Hex(string text) => Convert.ToHexString(Encoding.ASCII.GetBytes(text));

        /// <summary>
        /// A SALT lubricator: named "perma", its MAC, fill level 750, hardware type, run time 9, checksum, status and time in
        /// the manufacturer data, tx power -4 first in the service UUID record; the serial service with data and credits each way.
        /// </summary>
        internal static SimulatedDevice Salt(byte hardwareType, byte macEnd)
        {
            // Layout: bytes 0-5 are the MAC, 6-7 the fill level, 8 the hardware type in the high
            // nibble, 9 the run time, 10 the checksum (filled below), 11 the status and 12-15 the
            // time.
            var data = new byte[] { 0xA1, 0xB2, 0xC3, 0xD4, 0xE5, macEnd, 0xEE, 0x02, (byte)(hardwareType << 4), 9, 0, 0x41, 0x5F, 0x5E, 0x10, 0x00 };
            // The checksum is the low byte of the sum of the complements of bytes 0-5 and 8-9. For
            // Star with MAC end 0x11 the complements add up to 1023 = 0x3FF, giving 0xFF. Fill
            // level, status and time are not covered.
            data[10] = (byte)data.Take(6).Concat(data.Skip(8).Take(2)).Sum(b => ~b & 0xFF);

            var device = new SimulatedDevice(Guid.NewGuid(), "perma")
                .Advertise(AdvertisementRecordType.CompleteLocalName, Encoding.ASCII.GetBytes("perma"))
                .Advertise(AdvertisementRecordType.ManufacturerSpecificData, data)
                .Advertise(AdvertisementRecordType.UuidsComplete128Bit, new byte[] { 0xFC }.Concat(new byte[15]).ToArray());
            device.AddService(Guid.Parse("0000fefb-0000-1000-8000-00805f9b34fb"))
                .AddCharacteristic(Guid.Parse("00000001-0000-1000-8000-008025000000"), false, true, false)
                .AddCharacteristic(Guid.Parse("00000002-0000-1000-8000-008025000000"), false, false, true)
                .AddCharacteristic(Guid.Parse("00000003-0000-1000-8000-008025000000"), false, true, false)
                .AddCharacteristic(Guid.Parse("00000004-0000-1000-8000-008025000000"), false, false, true);
            BleSimulation.Add(device);
            return device;
        }

        /// <summary>
        /// This records what the SDK reports so the tests can assert on it. Callbacks the tests do
        /// not check do nothing.
        /// </summary>
        private class Listener : ISALTListener
        {
            public SALTNameplate Nameplate { get; private set; }
            public SALTMeasurementsResponse Measurements { get; private set; }
            public List<SALTPurgeStatus> PurgeStatuses { get; } = new List<SALTPurgeStatus>();
            /// <summary>
            /// Null means OnPinBlocked was never called.
            /// </summary>
            public ushort? BlockTime { get; private set; }
            public SALTError Error { get; private set; }

            public void OnReadNameplateSuccess(SALTNameplate nameplate) => Nameplate = nameplate;
            public void OnMeasurementsRead(SALTMeasurementsResponse measurement) => Measurements = measurement;
            public void OnPurgeStatusChanged(SALTPurgeStatus status) => PurgeStatuses.Add(status);
            public void OnPinBlocked(ushort blockTime) => BlockTime = blockTime;
            public void OnError(SALTError error) => Error = error;
            /// <summary>
            /// Throwing here makes a failed command fail the test at once instead of passing with
            /// empty results.
            /// </summary>
            public void OnFail(Exception exception) => throw new Xunit.Sdk.XunitException("Command failed: " + exception);
            public void OnAuthenticateSuccess() { }
            public void OnAuthenticateResetSuccess() { }
            public void OnWriteNameplateSuccess() { }
            public void OnReadTrendCurrent(SALTTrend trend) { }
            public void OnFirmwareRead(string firmwareVersion) { }
            public void OnSelfTestRead(SALTSelfTest selfTest) { }
            public void OnTurnedOnOff(bool turnedOn) { }
            public void OnWriteCartridgeInfoSuccess() { }
            public void OnEvent(FlowEventType eventType, object payload = null) { }
            public void OnStepFail(string stepKey, Exception exception) { }
        }
    }
}
