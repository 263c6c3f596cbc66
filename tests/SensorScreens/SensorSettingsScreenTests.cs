using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorScreens
{
    /// <summary>
    /// The sensor settings the dashboard menu of a monitored asset opens as popups, answered as the user does.
    /// </summary>
    [Collection("AppTests")]
    public class SensorSettingsScreenTests : SensorScreenHost
    {
        /// <summary>
        /// The firmware folder holds one file per sensor type and firmware version the tests use,
        /// named as type, underscore, version. The type 1 file matches the default firmware 2.7.1
        /// of Dashboard().
        /// </summary>
        private static readonly string Firmwares = Firmware("1_2.7.1.bin");

        public SensorSettingsScreenTests() : base("--FirmwareFolder", Firmwares)
        {
            // These files match the Edwin tests (type 3, firmware 3.2.8) and the CoMo test (type
            // 10, firmware 1.2.0).
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(Firmwares, "3_3.2.8.bin"), new byte[16]);
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(Firmwares, "10_1.2.0.bin"), new byte[16]);
        }

        /// <summary>A motor sensor that answers its configuration read (17 bytes, CRC at the end) and acknowledges writes.</summary>
        private static SimulatedDevice MotorSensor(string name)
        {
            var sensor = SensorJobs.SmartSensorJobTests.Sensor(name).Answer(Hex.ToBytes("21 42"), Hex.ToBytes("25 00 00")).Answer(Hex.ToBytes("21 4A"), Hex.ToBytes("22 00")).Answer(Hex.ToBytes("85"), Hex.ToBytes("80 00")).Answer(Hex.ToBytes("65"), Hex.ToBytes("64 00")).Answer(Hex.ToBytes("63"), Hex.ToBytes("64 00 01 02 03 04 05 06 07 08"));
            // The configuration is 17 zero bytes followed by their CRC, high byte first.
            // Cumulative() and Nameplate() in the SDK tests append theirs through BitConverter
            // instead.
            var config = new byte[17].Concat(new byte[] { (byte)(SensorUtils.ComputeChecksum(new byte[17]) >> 8), (byte)SensorUtils.ComputeChecksum(new byte[17]) }).ToArray();
            return SensorJobs.SmartSensorJobTests.AnswerConfiguration(sensor, config);
        }

        /// <summary>The configuration the sensor was given: the frames written after the configuration write command.</summary>
        private static byte[] Config(SimulatedDevice sensor) => sensor.Written.SkipWhile(w => !w.Take(2).SequenceEqual(Hex.ToBytes("21 4A"))).Skip(1).TakeWhile(w => w[0] != 0x24).SelectMany(f => f.Skip(4)).ToArray();

        /// <summary>Opens the dashboard of an asset monitored by the sensor (of the type, with the firmware and the feature values) the cloud knows, once the sensor is in range.</summary>
        private AssetDashboardViewModel Dashboard(string sensorId, string assetName, string features = null, int sensorTypeId = 1, string firmware = "2.7.1", int assetTypeId = 1)
        {
            // The cloud identifier carries a dash ("S7C000001-6101") that the simulated sensor's
            // name ("S7C0000016101") does not.
            RegisterSensor(sensorId, sensorTypeId, "0");
            using (var client = Client())
            {
                client.PostAsync(Url + "api/v3/assets", new StringContent($"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"{assetName}\",\"assetTypeID\":{assetTypeId},\"sensorTypeID\":{sensorTypeId},\"sensorIdentifier\":\"{sensorId}\",\"firmWareVersion\":\"{firmware}\"}}",
                    Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
                // The features string goes as is into a JSON array, so it must be one or more JSON
                // objects separated by commas.
                if (features != null)
                    client.PostAsync(Url + "Sensor/Feature", new StringContent($"{{\"sensorIdentifier\":\"{sensorId}\",\"sensorTypeID\":{sensorTypeId},\"features\":[{features}]}}",
                        Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            }
            StartToAssetList();
            var list = (AssetListViewModel)Navigation.CurrentViewModel;
            // The asset list loads from the cloud asynchronously, so the asset may not be there on
            // the first look.
            Until(() => list.Assets.Any(a => a.AssetName == assetName));
            list.Commands["GoDashboard"].Execute(list.Assets.First(a => a.AssetName == assetName));
            var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
            // Type 3 assets are not waited on for range. The running state calibration test has no
            // simulated sensor, so that wait would never end; the Edwin operating mode test waits
            // for range itself.
            Until(() => dashboard.MenuItems != null && (sensorTypeId == 3 || dashboard.Asset.SensorRange != SensorRange.OutOfRange));
            return dashboard;
        }

        /// <summary>Picks the item of the dashboard menu (or of one of its groups) that runs the action.</summary>
        private void Pick(AssetDashboardViewModel dashboard, DashboardMenuAction action)
        {
            // Menu items can sit in a group's SubItems, which may be null, and the menu can fill
            // after the dashboard shows. The item is waited for before it is picked.
            Until(() => dashboard.MenuItems.SelectMany(i => new[] { i }.Concat(i.SubItems ?? Enumerable.Empty<DashboardMenuItem>())).Any(i => i.Action == action));
            dashboard.Commands["SelectMenuItem"].Execute(dashboard.MenuItems.SelectMany(i => new[] { i }.Concat(i.SubItems ?? Enumerable.Empty<DashboardMenuItem>())).First(i => i.Action == action));
        }

        [Fact]
        public void SetMeasurementInterval_WritesTheIntervalTheUserGaveToTheSensor()
        {
            var sensor = MotorSensor("S7C0000016101");
            try
            {
                var dashboard = Dashboard("S7C000001-6101", "Motor 101");
                Pick(dashboard, DashboardMenuAction.SetMeasurementInterval);
                // 02:00:00 is 7200 seconds, 0x1C20, which is written little endian as 20 1C at
                // bytes 11 and 12 of the configuration.
                Answer("Measurement interval", "OK MeasurementInterval=02:00:00");
                Answer("Load measurement", "Skip");
                Assert.Equal(new byte[] { 0x20, 0x1C }, Config(sensor).Skip(11).Take(2));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void SetAccelerometerRange_WritesTheRangeTheUserChoseToTheSensor()
        {
            var sensor = MotorSensor("S7C0000016102");
            try
            {
                var dashboard = Dashboard("S7C000001-6102", "Motor 102");
                Pick(dashboard, DashboardMenuAction.SetAccelerometerRange);
                // The write happens after the popup closes, so the assertion waits until a
                // configuration frame has been written.
                Answer("Accelerometer range", "OK Range=SixTeen");
                Until(() => Config(sensor).Length > 0);
                // The range sits in the high nibble of configuration byte 4.
                Assert.Equal(12, Config(sensor)[4] >> 4);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>
        /// The first row starts from a schedule the cloud already holds. The second has none, so
        /// the popup must be given a duration too.
        /// </summary>
        [Theory]
        [InlineData("6103", "{\"featureKey\":\"PowerSavingConfiguration\",\"featureValue\":{\"timeZone\":0,\"daily\":[{\"startTime\":\"22:00\",\"duration\":480}]}}", "")]
        [InlineData("6123", null, " DayConfig.Duration=08:00:00")] // just commissioned: the sensor has no schedule yet
        public void SaveBatteryPower_WritesTheScheduleToTheSensorAndTheCloudKeepsIt(string number, string features, string duration)
        {
            var sensor = MotorSensor("S7C000001" + number);
            try
            {
                var dashboard = Dashboard("S7C000001-" + number, "Motor " + number, features);
                Pick(dashboard, DashboardMenuAction.SaveBatteryPower);
                Answer("Power saving", "OK DayConfig.StartTime=23:00:00" + duration);
                Answer("Power saving week", "Close");
                // One 85 20 frame is written per day, always seven, even for a daily schedule.
                var days = sensor.Written.Where(w => w.Take(2).SequenceEqual(Hex.ToBytes("85 20"))).ToList();
                Assert.Equal(7, days.Count);
                Assert.All(days, d => Assert.Equal(Hex.ToBytes("0F 00 00 00"), d.Skip(14)));
                Func<string> kept = () => (string)Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Motor " + number)["sensor"]["features"]
                    .Single(f => (string)f["featureKey"] == "PowerSavingConfiguration")["featureValue"]["daily"][0]["startTime"];
                // The cloud is updated after the sensor write, so its start time is polled rather
                // than read once.
                Until(() => kept() == "23:00");
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void SaveBatteryPower_WeeklyScheduleOfTwoDays_WritesEachDayItsOwnPeriods()
        {
            var sensor = MotorSensor("S7C0000012852");
            try
            {
                var dashboard = Dashboard("S7C000001-2852", "Motor 2852");
                Pick(dashboard, DashboardMenuAction.SaveBatteryPower);
                Answer("Power saving", "OK IsWeeklyPowerSavingEnabled=true WeekConfig.Monday={\"StartTime\":\"22:00\",\"Duration\":\"04:00\"} WeekConfig.Wednesday={\"StartTime\":\"08:00\",\"Duration\":\"02:00\"}");
                Answer("Power saving week", "Close");
                // Day frames are compared from byte 6 on, in the order written.
                var days = sensor.Written.Where(w => w.Take(2).SequenceEqual(Hex.ToBytes("85 20"))).Select(d => BitConverter.ToString(d, 6)).ToList();
                var none = "00-00-00-00-00-00-00-00-00-00-00-00"; // the time slots of a day, Sunday first
                Assert.Equal(new[] { none, "00-00-00-00-00-00-00-00-FF-00-00-00", "00-00-00-FF-00-00-00-00-00-00-00-00", "00-00-00-00-00-00-00-FF-00-00-00-00", none, none, none }, days);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void CalibrateRunningState_SkippedToTheThreshold_TheCloudKeepsTheThresholdTheUserGave()
        {
            // No simulated sensor is added; this path only stores the threshold in the cloud.
            var dashboard = Dashboard("EDWIN-6104", "Fan 104", sensorTypeId: 3, firmware: "3.2.8");
            Pick(dashboard, DashboardMenuAction.CalibrateRunningState);
            Answer("Calibrate the running state", "Skip");
            Answer("Running state threshold", "OK 0.5");
            // The asset may have no features, or no RunningStateCalibration yet, so both lookups
            // tolerate null.
            Func<string> kept = () => (string)Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Fan 104")["sensor"]["features"]?
                .SingleOrDefault(f => (string)f["featureKey"] == "RunningStateCalibration")?["featureValue"];
            Until(() => kept() == "0.5");
        }

        [Fact]
        public void RetrieveRawData_PendingInTheCloud_ReadsTheSensorsRawDataAndMarksTheRequestCompleted()
        {
            // 18444 bytes in 240-byte chunks make 77 data frames, the last holding 204 bytes.
            // Values repeat every 251, which is not a multiple of 240, so no two consecutive
            // frames carry the same bytes.
            var raw = Enumerable.Range(0, 18444).Select(i => (byte)(i % 251)).ToArray();
            var sensor = MotorSensor("S7C0000016105").Answer(Hex.ToBytes("21 31"), Hex.ToBytes("25 00 00 01"))
                .Answer(Hex.ToBytes("22"), raw.Chunk(240).Select(c => Hex.ToBytes("23 00 00 00").Concat(c).ToArray()).ToArray());
            try
            {
                // Feature value 1 is the pending request that enables the menu action. The test
                // expects 2 once it is completed.
                var dashboard = Dashboard("S7C000001-6105", "Motor 105", "{\"featureKey\":\"RawDataCollectionRequest\",\"featureValue\":1}");
                Pick(dashboard, DashboardMenuAction.RetrieveRawData);
                Answer("Retrieve raw data", "OK");
                Answer("Message", "OK");
                Assert.Contains(sensor.Written, w => w.Take(2).SequenceEqual(Hex.ToBytes("21 31")));
                Func<string> status = () => (string)Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Motor 105")["sensor"]["features"]
                    .Single(f => (string)f["featureKey"] == "RawDataCollectionRequest")["featureValue"];
                Until(() => status() == "2");
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void ChangePassword_OldPasswordAccepted_WritesTheNewPasswordToTheSensor()
        {
            var sensor = MotorSensor("S7C0000016107");
            try
            {
                var dashboard = Dashboard("S7C000001-6107", "Motor 107");
                Pick(dashboard, DashboardMenuAction.ChangePassword);
                // The arguments are old password 0, then the new password and its repetition.
                Answer("Change password", "OK 0 4711 4711");
                Answer("Message", "OK");
                // 4711 is 0x1267, so after the old password 00 00 the new one is written little
                // endian as 67 12.
                Assert.Contains(sensor.Written, w => w.Take(5).SequenceEqual(Hex.ToBytes("65 00 00 67 12")));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void EnterPassword_SensorRejectsTheKnownPassword_AsksForItAndGoesOnWithTheOneTheUserGave()
        {
            // Password frames (0x62) are accepted only for 4711 (67 12). Any other password, the
            // one the app knows included, is answered 64 81.
            var sensor = MotorSensor("S7C0000016108").Respond((c, d) => d[0] == 0x62 ? new[] { Hex.ToBytes(d[1] == 0x67 && d[2] == 0x12 ? "64 00" : "64 81") } : null);
            try
            {
                var dashboard = Dashboard("S7C000001-6108", "Motor 108");
                Pick(dashboard, DashboardMenuAction.SetMeasurementInterval);
                Answer("Sensor password", "OK 4711");
                Answer("Measurement interval", "OK MeasurementInterval=01:00:00");
                Answer("Load measurement", "Skip");
                // 01:00:00 is 3600 seconds, 0x0E10, written as 10 0E.
                Assert.Equal(new byte[] { 0x10, 0x0E }, Config(sensor).Skip(11).Take(2));
                Assert.Contains(sensor.Written, w => w.Take(3).SequenceEqual(Hex.ToBytes("62 67 12")));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void SetMeasuredCurrent_WritesTheCurrentTheUserMeasuredToTheSensor()
        {
            // The sensor's floats are big endian, so host bytes are reversed, assuming a little
            // endian host.
            byte[] Floats(params float[] values) => values.SelectMany(v => BitConverter.GetBytes(v).Reverse()).ToArray();
            // A type 1 firmware 8.5.0 file exists only for this test and is deleted in finally, so
            // the other tests in the folder never see it.
            var firmware = System.IO.Path.Combine(Firmwares, "1_8.5.0.bin");
            System.IO.File.WriteAllBytes(firmware, new byte[16]);
            // The firmware read (22 00 E0 08) answers "8.5.0" padded with zeros to 16 bytes.
            var sensor = MotorSensor("S7C0000016109")
                .Respond((c, d) => d.Take(4).SequenceEqual(Hex.ToBytes("22 00 E0 08")) ? new[] { Hex.ToBytes("23 00 00 00").Concat(Encoding.ASCII.GetBytes("8.5.0")).Concat(new byte[11]).ToArray() } : null)
                .Answer(Hex.ToBytes("21 72"), Hex.ToBytes("23 00 00 00").Concat(Floats(10f, 10f, 0.02f, 1470f)).ToArray())
                .Answer(Hex.ToBytes("21 6A"), Hex.ToBytes("23 00 00 00").Concat(Floats(12.5f, 12.5f, 0.01f, 1482f)).ToArray());
            try
            {
                var dashboard = Dashboard("S7C000001-6109", "Motor 109", firmware: "8.5.0");
                Pick(dashboard, DashboardMenuAction.SetMeasuredCurrent);
                Answer("Sensor measured current", "OK");
                Answer("Calibration", "OK MeasuredCurrent=12.5");
                Func<string> kept = () => (string)Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Motor 109")["sensor"]["features"]?
                    .SingleOrDefault(f => (string)f["featureKey"] == "MeasuredCurrent")?["featureValue"];
                Until(() => kept() == "12.5");
                // The written current is compared in host byte order against its last four bytes.
                Assert.Contains(sensor.Written, w => w.Take(2).SequenceEqual(Hex.ToBytes("21 6A")) && w.Skip(w.Length - 4).SequenceEqual(BitConverter.GetBytes(12.5f)));
            }
            finally
            {
                BleSimulation.Remove(sensor);
                System.IO.File.Delete(firmware);
            }
        }

        [Fact]
        public void SetupWirelessHart_WritesTheTagNameTheUserGaveToTheCoMoOGSensor()
        {
            // Each frame this sensor answers needs its own Answer entry.
            var sensor = CoMo.CoMoDevices.WithFirmware(SensorJobs.CoMoJobTests.Sensor("CoMoWH6110", 0, 3), "1.2.0")
                .Answer(Hex.ToBytes("23 00"), CoMo.CoMoDevices.Frames(Hex.ToBytes("00 1B 1E 00 61 10")))
                .Answer(Hex.ToBytes("23 02"), CoMo.CoMoDevices.Frames(Hex.ToBytes("CD 04")))
                .Answer(Hex.ToBytes("23 03"), CoMo.CoMoDevices.Frames(new byte[16]))
                .Answer(Hex.ToBytes("23 04"), CoMo.CoMoDevices.Frames(Encoding.ASCII.GetBytes("WIMON-110").Concat(new byte[23]).ToArray()))
                .Answer(Hex.ToBytes("22"), CoMo.CoMoDevices.Ack);
            // This sensor is added to the simulation here and removed in finally.
            BleSimulation.Add(sensor);
            try
            {
                var dashboard = Dashboard("CoMoWH6110", "Wimon 110", sensorTypeId: 10, firmware: "1.2.0", assetTypeId: 11);
                Pick(dashboard, DashboardMenuAction.SetupWirelessHart);
                Answer("WirelessHART", "OK TagName=PUMP-110");
                // The tag write comes after the popup closes, so its frame is waited for.
                Until(() => sensor.Written.Any(w => w.Take(2).SequenceEqual(Hex.ToBytes("22 04"))));
                // The tag is checked as ASCII from byte 2 of the last 22 04 frame and must end in
                // a NUL.
                Assert.StartsWith("PUMP-110\0", Encoding.ASCII.GetString(sensor.Written.Last(w => w.Take(2).SequenceEqual(Hex.ToBytes("22 04"))).Skip(2).ToArray()));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void ChangeOperatingMode_EdwinBackToStandard_TheCloudKeepsTheModeTheSensorConfirmed()
        {
            var sensor = SensorJobs.EdwinJobTests.Edwin(6111);
            try
            {
                var dashboard = Dashboard("6111", "Fan 111", "{\"featureKey\":\"OperatingMode\",\"featureValue\":0}", sensorTypeId: 3, firmware: "3.2.8", assetTypeId: 3);
                // Dashboard() skips the range wait for type 3, so the operating mode command waits
                // here until the sensor is in range.
                Until(() => dashboard.Asset.SensorRange != SensorRange.OutOfRange);
                Pick(dashboard, DashboardMenuAction.ChangeOperatingMode);
                Answer("Operating mode", "StandardMode");
                Func<DateTime> confirmed = () => (DateTime)Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Fan 111")["sensor"]["features"]
                    .Single(f => (string)f["featureKey"] == "OperatingMode")["timeStamp"];
                // A timestamp after 2000 shows the cloud stored the mode with a real time, not a
                // default one.
                Until(() => confirmed().Year > 2000);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }
    }
}
