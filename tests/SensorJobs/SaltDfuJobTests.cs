using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Ultra.Configurations;
using DRAVEVIO.Connectivity.SDK.Tests.OtherSensors;
using DRAVEVIO.Connectivity.SDK.Tests.SaltEdwin;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    /// <summary>
    /// SALT lubricator jobs (the PIN answer 04 = PIN ok lets the job in) and the DFU firmware job over a simulated bootloader.
    /// </summary>
    [Collection("Sdk")]
    public class SaltDfuJobTests
    {
        [Fact]
        public async Task SaltStarLoadMeasurementsJob_SetsTheClockAndReturnsFirmwareAndTrend()
        {
            var firmware = SaltTests.Frame("02", "060A" + SaltTests.Hex("V1.07"));
            // The firmware answer is split after 20 bytes, so the job receives it in two pieces
            // and must join them.
            var star = Salt(0x1, 0x61).Answer(SaltTests.Frame("01", "010A"), firmware.Take(20).ToArray(), firmware.Skip(20).ToArray());
            var callback = new OtherSensorJobTests.LoadMeasurementsCallback();

            await SmartSensorJobTests.RunAsync<LoadMeasurements.ISdkJob>(star, info => new LoadMeasurements.Parameter
            {
                Asset = new AssetExtendedResponse { AssetID = 3, DeviceID = info.DeviceID, SensorTypeKey = SensorTypeKey.SALTStar },
                ShowPopups = false
            }, callback, null, SensorTypeKey.SALTStar, SALTStarDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            // The leading "V" of the sent version must be dropped.
            Assert.Equal("1.07", callback.Result.FirmwareVersion);
            var values = callback.Result.MeasurementData.TrendData.Single().TrendValues.ToDictionary(v => v.MeasurementTypeCode, v => v.Value);
            Assert.Equal(("750", "9"), (values["FillLevel"], values["RunTime"]));
            // Single also asserts that exactly one write carries this prefix.
            var time = Encoding.ASCII.GetString(star.Written.Single(w => Encoding.ASCII.GetString(w).StartsWith("Helloperma03")));
            Assert.StartsWith("Helloperma030000060" + "51A", time);
            // The last 8 hex characters are Unix seconds, read by BitConverter in host byte order.
            // They must be at most 60 s old.
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - BitConverter.ToUInt32(Convert.FromHexString(time[^8..])), 0, 60);
        }

        [Fact]
        public async Task SaltUltraReadNameplateJob_ReturnsFirmwareAndCartridgeOfTheLubricator()
        {
            // Each read request gets its own answer frame.
            var ultra = Salt(0x3, 0x62).Answer(SaltTests.Frame("01", "010A"), SaltTests.Frame("02", "060A" + SaltTests.Hex("V2.03")))
                .Answer(SaltTests.Frame("01", "0102"), SaltTests.Frame("02", "020203"))
                .Answer(SaltTests.Frame("01", "0103"), SaltTests.Frame("02", "02038C"));
            var callback = new SmartSensorJobTests.ReadNameplateCallback();

            await SmartSensorJobTests.RunAsync<ReadNameplate.ISdkJob>(ultra, info => new ReadNameplate.Parameter { WithoutAsset = info, ShowPopups = false },
                callback, null, SensorTypeKey.SALTUltra, SALTUltraDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            Assert.Equal("2.03", callback.Result.FirmwareVersion);
            Assert.Equal("LC1000", callback.Result.Nameplate.Single(p => p.AssetPropertyType == "SALT_cartridgeCapacity").AssetPropertyValue);
        }

        [Fact]
        public async Task SaltUltraWriteNameplateJob_WritesTheCartridgeTheAppGaveAndTurnsTheLubricatorOn()
        {
            // Each test uses a different last MAC byte (0x61 to 0x64), so the simulated
            // lubricators stay distinct.
            var ultra = Salt(0x3, 0x63);
            var nameplate = new NameplateData();
            foreach (var (key, value) in new[] { ("SALT_cartridgeCapacity", "LC500"), ("SALT_bearingType", "Ball"), ("SALT_bearingNominalSpeed", "1500"),
                ("SALT_bearingOuterDiameter", "120"), ("SALT_bearingInnerDiameter", "60"), ("SALT_bearingWidth", "30"),
                ("SALT_operatingTimeOfBearingInHoursPerDay", "24"), ("SALT_workingDaysTable", "7 days") })
                nameplate.Add(new AssetPropertyResponse { AssetPropertyType = key, AssetPropertyValue = value });
            var callback = new SmartSensorJobTests.WriteNameplateCallback();

            await SmartSensorJobTests.RunAsync<WriteNameplate.ISdkJob>(ultra, info => new WriteNameplate.Parameter { WithoutAsset = info, Nameplate = nameplate, ShowPopups = false },
                callback, null, SensorTypeKey.SALTUltra, SALTUltraDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            var written = ultra.Written.Select(w => Encoding.ASCII.GetString(w)).Where(w => w.StartsWith("Hello")).ToList();
            Assert.Contains("Helloperma03000003" + "0202" + "01", written);   // LC size: LC500
            // The 0C write must be the last Hello write, and exactly five writes must start with
            // Helloperma03.
            Assert.Equal(("Helloperma0C000000", 5), (written.Last(), written.Count(w => w.StartsWith("Helloperma03"))));
        }

        [Fact]
        public async Task SaltStarPurgeJob_TellsEachPurgeStepAsText()
        {
            var star = Salt(0x1, 0x64).Answer(SaltTests.Frame("0E", ""), SaltTests.Frame("FF", ""), SaltTests.Frame("02", "021801"),
                SaltTests.Frame("02", "021802"), SaltTests.Frame("02", "021804"));
            var callback = new PurgeCallback();

            await SmartSensorJobTests.RunAsync<Purge.ISdkJob>(star, info => new Purge.Parameter { WithoutAsset = info, ShowPopups = false },
                callback, null, SensorTypeKey.SALTStar, SALTStarDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            // Exactly these three statuses in this order; any extra status fails the comparison.
            Assert.Equal(new[] { "Purging (step 1 of 3)", "Purging (step 2 of 3)", "Purge finished" }, callback.Statuses);
        }

        [Fact]
        public async Task DfuWriteFirmwareJob_WritesTheApplicationOfTheZipToTheBootloader()
        {
            var firmware = DfuTests.Bytes(6000, 3);
            var bootloader = new DfuTests.Bootloader();
            var callback = new WriteFirmwareCallback();

            await SmartSensorJobTests.RunAsync<WriteFirmware.ISdkJob>(DfuTests.Device(bootloader, "DfuJobTarg"), info => new WriteFirmware.Parameter
            {
                WithoutAsset = info, FirmwareContent = DfuTests.Zip(DfuTests.Bytes(141, 4), firmware), ShowPopups = false
            }, callback, null, SensorTypeKey.Dfu, DFUDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            // The bootloader must have executed exactly the application bytes taken from the zip.
            Assert.Equal(firmware, bootloader.Executed(2));
            // Progress keeps only the last reported value, so this checks that the update reached
            // 100.
            Assert.Equal(100, callback.Progress);
        }

        /// <summary>A SALT lubricator (as the SALT SDK test builds it) that takes the app's PIN (04: PIN ok) and acks a new PIN, data and On.</summary>
        private static SimulatedDevice Salt(byte hardwareType, byte macEnd) => SaltTests.Salt(hardwareType, macEnd)
            .Answer(Encoding.ASCII.GetBytes("Helloperma0500000503"), SaltTests.Frame("FF", ""))
            .Answer(Encoding.ASCII.GetBytes("Helloperma05"), SaltTests.Frame("05", "04"))
            .Answer(Encoding.ASCII.GetBytes("Helloperma03"), SaltTests.Frame("FF", ""))
            .Answer(Encoding.ASCII.GetBytes("Helloperma0C"), SaltTests.Frame("FF", ""));

        private class PurgeCallback : JobCallback, Purge.ICallback
        {
            public List<string> Statuses { get; } = new List<string>();

            public void OnStatusChanged(string status) => Statuses.Add(status);

            /// <summary>
            /// isStopped is ignored; only success and message are recorded.
            /// </summary>
            public void OnJobEnd(bool isSuccessful, bool isStopped, string message) => End(isSuccessful, message);
        }

        private class WriteFirmwareCallback : JobCallback, WriteFirmware.ICallback
        {
            public int Progress { get; private set; }

            public void OnJobFirmwareUpdateProgress(int percentage) => Progress = percentage;

            public void OnJobFirmwareUpdateStateChanged(WriteFirmware.State state) { }

            public void OnJobEnd(bool isSuccessful, string message) => End(isSuccessful, message);
        }
    }
}
