using System;
using System.Linq;
using System.Net.Http;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Simulation;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorScreens
{
    /// <summary>
    /// The sensor scan screen the menu's "add asset" opens, and the commissioning of a scanned sensor to a new asset.
    /// </summary>
    [Collection("AppTests")]
    public class ScanAndCommissionTests : SensorScreenHost
    {
        public ScanAndCommissionTests() : base("--FirmwareFolder", Firmware("1_2.7.1.bin"))
        {
        }

        /// <summary>The 179 bytes a motor sensor keeps as nameplate (big endian, CRC at the end).</summary>
        private static byte[] Nameplate()
        {
            // 40 + 20 text bytes, 1 flag byte, 18 floats (72 bytes), then 10 + 12 + 10 + 12 bytes
            // make 177, plus the 2-byte CRC gives 179.
            var data = new List<byte>();
            // Pads with zeros or truncates, so each field is exactly size bytes.
            void Text(string s, int size) => data.AddRange(Encoding.UTF8.GetBytes(s).Concat(new byte[size]).Take(size));
            Text("M3BP 315 SMC 4", 40);
            Text("3GZF500730-123", 20);
            data.Add(0b0010_0111);
            // Six values then twelve zero floats. Reversing BitConverter's bytes stores them big
            // endian on a little-endian machine.
            foreach (var value in new[] { 110f, 50f, 400f, 190f, 1485f, 0.86f }.Concat(new float[12]))
                data.AddRange(BitConverter.GetBytes(value).Reverse());
            Text("6316", 10);
            data.AddRange(new byte[12]);
            Text("6313", 10);
            data.AddRange(new byte[12]);
            var crc = SensorUtils.ComputeChecksum(data.ToArray());
            // The CRC is stored high byte first.
            return data.Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray();
        }

        /// <summary>A motor sensor that answers the commissioning reads: nameplate, configuration, firmware.</summary>
        internal static SimulatedDevice CommissionableSensor(string name)
        {
            var sensor = SensorJobs.SmartSensorJobTests.Sensor(name)
                .Answer(Hex.ToBytes("21 42"), Hex.ToBytes("25 00 00"))
                .Answer(Hex.ToBytes("21 22"), Hex.ToBytes("25 00 0C"))
                .Answer(Hex.ToBytes("22 00 80 08"), SensorJobs.SmartSensorJobTests.Frames(Nameplate()));
            // 17 zero configuration bytes followed by their checksum, high byte first.
            var config = new byte[17].Concat(new byte[] { (byte)(SensorUtils.ComputeChecksum(new byte[17]) >> 8), (byte)SensorUtils.ComputeChecksum(new byte[17]) }).ToArray();
            return SensorJobs.SmartSensorJobTests.AnswerConfiguration(sensor, config);
        }

        [Fact]
        public void AddAsset_ScanScreenListsTheNearbySensors()
        {
            var first = SdkTestHost.SmartSensor(Guid.NewGuid(), "S7C0000016001");
            var second = SdkTestHost.SmartSensor(Guid.NewGuid(), "S7C0000016002");
            try
            {
                StartToAssetList();
                Menu("AddAsset");
                var scan = Page<ISensorScanPage, SensorScanViewModel>();
                Until(() => new[] { "S7C0000016001", "S7C0000016002" }.All(n => scan.NearbyDevices.Any(d => d.Name.Replace("-", "") == n)));
                // The scan keeps running after the sensors are listed.
                Assert.True(scan.IsScanning);
            }
            finally
            {
                BleSimulation.Remove(first);
                BleSimulation.Remove(second);
            }
        }

        [Fact]
        public void AddAsset_PairedSensorIsSetUpForANewAssetWithTheNameplateItHolds()
        {
            var sensor = CommissionableSensor("S7C0000016003");
            try
            {
                // Creates group 7 so the asset info page has a group to offer.
                PostAsset("Group keeper", 1, 7);
                RegisterSensor("S7C000001-6003", 1, "0");
                StartToAssetList();
                Menu("AddAsset");
                var scan = Page<ISensorScanPage, SensorScanViewModel>();
                Until(() => scan.NearbyDevices.Any(d => d.Name.Replace("-", "") == "S7C0000016003"));
                scan.Commands["Pair"].Execute(scan.NearbyDevices.First(d => d.Name.Replace("-", "") == "S7C0000016003"));
                var info = Page<ISetAssetInfoPage, SetAssetInfoViewModel>();
                // Reads the private _parameters field by reflection; renaming that field breaks
                // this test.
                var commissioning = (CommissioningParameters)typeof(SetAssetInfoViewModel).GetField("_parameters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(info);
                Assert.Equal(("S7C000001-6003", "2.7.1"), (commissioning.SensorIdentifier, commissioning.FirmwareVersion));
                var nameplate = commissioning.Nameplate.ToDictionary(p => p.AssetPropertyType, p => p.AssetPropertyValue);
                // Voltage 400 and bearing 6316 come from Nameplate() above.
                Assert.Equal(("400", "6316"), (nameplate["Nameplate_Voltage"], nameplate["Nameplate_DSBearing"]));
                Until(() => info.AssetGroupList?.Any() == true);
                Assert.Contains(info.AssetGroupList, g => Equals(g.Id, 7));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Theory]
        [InlineData("6006", "2")]
        [InlineData("6026", "1")] // the optional parameters shown too: the mounting is kept
        public void AddAsset_CommissionsThePairedSensorToANewAssetTheCloudKeeps(string number, string optionalParameters)
        {
            // 0x21 0x2A is answered with 0x22 0x00; the nameplate written later is found after
            // this command.
            var sensor = CommissionableSensor("S7C000001" + number).Answer(Hex.ToBytes("21 2A"), Hex.ToBytes("22 00"));
            try
            {
                PostAsset("Group keeper", 1, 7);
                PostPlant("Riverside", 1);
                RegisterSensor("S7C000001-" + number, 1, "0");
                StartToAssetList();
                Menu("AddAsset");
                var scan = Page<ISensorScanPage, SensorScanViewModel>();
                Until(() => scan.NearbyDevices.Any(d => d.Name.Replace("-", "") == "S7C000001" + number));
                scan.Commands["Pair"].Execute(scan.NearbyDevices.First(d => d.Name.Replace("-", "") == "S7C000001" + number));
                var info = Page<ISetAssetInfoPage, SetAssetInfoViewModel>();
                Until(() => info.AssetGroupList?.Any(g => Equals(g.Id, 7)) == true && info.PlantList?.Any(p => p.Label == "Riverside") == true);
                (info.AssetName, info.SerialNumber) = ("Pump motor 6", "3GZF500730-123");
                info.SelectedAssetGroup = info.AssetGroupList.First(g => Equals(g.Id, 7));
                info.Commands["SelectPlant"].Execute(info.PlantList.First(p => p.Label == "Riverside"));
                info.Commands["AddAssetPicture"].Execute(null);
                PickDefaultPicture();
                // Waits until the picture picker has returned to the info page.
                Page<ISetAssetInfoPage, SetAssetInfoViewModel>();
                info.Commands["Done"].Execute(null);
                var mounting = Page<ISetAssetMountingPage, SetAssetMountingViewModel>();
                Until(() => mounting.MountingImage != null);
                Assert.Equal(new[] { "AssetMountingType", "TerminalBoxPosition", "SensorMountingOrientation" }, mounting.MountingNameplateItems.Select(p => p.PropertyType));
                // Page index and value for each mounting item; the image name combines all three
                // values.
                foreach (var (page, value) in new[] { (0, "FootMount"), (1, "Top"), (2, "Landscape") })
                {
                    mounting.Commands["ChangePage"].Execute(page);
                    mounting.Commands["SetMountingValue"].Execute(value);
                }
                Assert.Equal("mounting_foot_top_landscape.png", mounting.MountingImage);
                mounting.Commands["Done"].Execute(null);
                var nameplate = Page<ISetNameplatePage, SetNameplateViewModel>();
                Until(() => nameplate.NameplateList != null);
                Assert.Equal("400", nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_Voltage").PrimaryValue);
                Until(() => nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_Voltage").SuggestedPrimaryValues?.SequenceEqual(new[] { "230", "400", "690" }) == true); // those for its 50 Hz
                nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_DSBearing").PrimaryValue = "6320";
                // 400000 is outside the allowed range, so the message and range text must appear
                // before a valid value is accepted.
                nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_Voltage").PrimaryValue = "400000";
                nameplate.Commands["Done"].Execute(null);
                nameplate.Commands["Done"].Execute(null);
                Answer("Message", "OK");
                Assert.Contains("Voltage: 1 to 99999 V", Screen());
                nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_Voltage").PrimaryValue = "690";
                nameplate.Commands["Done"].Execute(null);
                // "2" skips the optional values; "1" shows them and needs two more Done steps.
                Answer("Optional nameplate values", optionalParameters);
                if (optionalParameters == "1")
                {
                    Until(() => nameplate.NameplateList.Any(p => p.PropertyType == "ShaftRotationType"));
                    nameplate.Commands["Done"].Execute(null);
                    nameplate.Commands["Done"].Execute(null);
                }
                Answer("Asset added", "Done", 60);
                Page<IAssetDashboardPage, AssetDashboardViewModel>();
                // Frames written after the 0x21 0x2A command, up to the first one starting with
                // 0x24. Each frame's first 4 bytes are dropped and the rest joined, and the edited
                // bearing 6320 must be in that text.
                var written = sensor.Written.SkipWhile(w => !w.Take(2).SequenceEqual(Hex.ToBytes("21 2A"))).Skip(1).TakeWhile(w => w[0] != 0x24).SelectMany(f => f.Skip(4)).ToArray();
                Assert.Contains("6320", Encoding.ASCII.GetString(written));
                var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Pump motor 6");
                Assert.Equal(("S7C000001-" + number, "FootMount"), ((string)asset["sensor"]["sensorIdentifier"],
                    (string)asset["assetProperties"].Single(p => (string)p["assetPropertyType"] == "AssetMountingType")["assetPropertyValue"]));
                // The picture reaches the cloud after the asset does, so it is waited for.
                Until(() => Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Pump motor 6")["assetPictures"].Any(p => (string)p["pictureType"] == "AssetImage"));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void Dashboard_LoadMeasurement_ReadsTheSensorsTrendAndFirmwareVersionAndPostsThemToTheCloud()
        {
            // Whole seconds ten minutes back, so the dashboard timestamp can be compared exactly.
            var measured = DateTimeOffset.UtcNow.AddMinutes(-10).ToUnixTimeSeconds();
            var sensor = MeasuringSensor("S7C0000016007", (int)measured);
            try
            {
                RegisterSensor("S7C000001-6007", 1, "0");
                using (var client = Client())
                    client.PostAsync(Url + "api/v3/assets", new StringContent($"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"Motor 7\",\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"S7C000001-6007\",\"firmWareVersion\":\"2.8.0\"}}",
                        Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
                StartToAssetList();
                var list = (AssetListViewModel)Navigation.CurrentViewModel;
                Until(() => list.Assets.Any(a => a.AssetName == "Motor 7"));
                list.Commands["GoDashboard"].Execute(list.Assets.First(a => a.AssetName == "Motor 7"));
                var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
                Until(() => dashboard.MenuItems != null && dashboard.Asset.SensorRange != DRAVEVIO.SmartSensor.Common.DataModels.Enums.SensorRange.OutOfRange);
                dashboard.Commands["LoadMeasurement"].Execute(null);
                var path = $"Measurement/Value?assetID={dashboard.Asset.AssetID}&measurementTypes=SkinTemp,Speed&from=2000-01-01&to=2100-01-01";
                // Both trends must exist and each must hold at least one value.
                Until(() => Cloud(path).All(t => t["measurements"].Any()) && Cloud(path).Count == 2, 60);
                var values = Cloud(path).ToDictionary(t => (string)t["measurementTypeCode"], t => double.Parse((string)t["measurements"][0]["measurementValue"], System.Globalization.CultureInfo.InvariantCulture));
                Assert.Equal((33.6, 1485.0), (Math.Round(values["SkinTemp"], 1), values["Speed"]));
                Until(() => dashboard.Asset.LastMeasurementTimeStamp.ToUniversalTime() == DateTimeOffset.FromUnixTimeSeconds(measured).UtcDateTime);
                var operational = (IEnumerable<DRAVEVIO.SmartSensor.Logic.Model.Dashboard.DashboardDataField>)dashboard.DashboardCards
                    .Single(c => c.Type == DRAVEVIO.SmartSensor.Logic.Model.Dashboard.DashboardCardType.OperationalParameter).DataSource;
                Until(() => operational.ToList().Any(f => f.Name == "Speed" && f.Value as string == "1485")); // the card shows the new values
                Assert.NotEqual(DRAVEVIO.SmartSensor.Common.DataModels.Enums.AssetHealthStatus.Undefined, list.Assets.First(a => a.AssetName == "Motor 7").HealthStatus); // the list shows the cloud's health
                Until(() => (string)Cloud("api/v1/Assets").Single()["sensor"]["firmwareVersion"] == "2.7.1"); // the version the sensor reports replaces the one the cloud held
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>A commissionable sensor that also answers a measurement read: no battery data, its cumulative values and one trend (firmware 2.7.1 layout).</summary>
        private static SimulatedDevice MeasuringSensor(string name, int timestamp)
        {
            // Appends the checksum, high byte first.
            byte[] Crc(IEnumerable<byte> data) { var d = data.ToArray(); var crc = SensorUtils.ComputeChecksum(d); return d.Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray(); }
            // Floats, ints and shorts become big endian by reversing BitConverter's bytes; a byte
            // stays one byte. For example (short)300 gives 01 2C.
            byte[] Big(params object[] values) => values.SelectMany(v => (v is float f ? BitConverter.GetBytes(f) : v is int i ? BitConverter.GetBytes(i) : v is short h ? BitConverter.GetBytes(h) : new[] { (byte)v }).Reverse()).ToArray();
            // 4 + 2 + 2 + 1 + 1 + 4 = 14 bytes, plus the CRC gives 16.
            var cumulative = Crc(Big(1200f, (short)300, (short)12, (byte)1, (byte)0, 0));
            // 4 + 8 + 8 + 4 + 3 = 27 bytes, plus the CRC gives 29, sent below as frames of 16 and
            // 13 bytes.
            var trend = Crc(Big(timestamp, (short)100, (short)120, (short)90, (short)30000, 50f, 24.75f, (short)2, (short)3, (byte)4, (byte)5, (byte)6));
            return CommissionableSensor(name)
                .Answer(Hex.ToBytes("21 29"), Hex.ToBytes("25 00 00 00"))
                .Answer(Hex.ToBytes("21 0A"), Hex.ToBytes("25 00 00"))
                .Answer(Hex.ToBytes("22 00 20 08"), Hex.ToBytes("23 00 00 00").Concat(cumulative).ToArray())
                .Answer(Hex.ToBytes("21 12"), Hex.ToBytes("25 00 01 00"))
                .Answer(Hex.ToBytes("22 00 40 08"), Hex.ToBytes("23 00 00 00").Concat(trend.Take(16)).ToArray(), Hex.ToBytes("23 00 00 00").Concat(trend.Skip(16)).ToArray());
        }

        [Fact]
        public void AddAsset_SensorThatNeverAnswers_TimesOutIntoTheRetryPopup()
        {
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "S7C0000016008");
            try
            {
                PostAsset("Group keeper", 1, 7);
                RegisterSensor("S7C000001-6008", 1, "0");
                StartToAssetList();
                Menu("AddAsset");
                var scan = Page<ISensorScanPage, SensorScanViewModel>();
                Until(() => scan.NearbyDevices.Any(d => d.Name.Replace("-", "") == "S7C0000016008"));
                scan.Commands["Pair"].Execute(scan.NearbyDevices.First(d => d.Name.Replace("-", "") == "S7C0000016008"));
                // The sensor never answers, so the connection times out into the retry popup;
                // Abort goes back to scanning.
                Answer("Connecting to the sensor failed", "Abort", 60);
                Until(() => scan.IsScanning);
                // The app did try to talk to the sensor before giving up.
                Assert.NotEmpty(sensor.Written);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void AddAsset_SensorGoneBeforePairing_EndsInTheRetryPopupAndAbortingScansAgain()
        {
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "S7C0000016004");
            try
            {
                PostAsset("Group keeper", 1, 7);
                RegisterSensor("S7C000001-6004", 1, "0");
                StartToAssetList();
                Menu("AddAsset");
                var scan = Page<ISensorScanPage, SensorScanViewModel>();
                Until(() => scan.NearbyDevices.Any(d => d.Name.Replace("-", "") == "S7C0000016004"));
                // The sensor disappears after it is listed but before Pair.
                BleSimulation.Remove(sensor);
                scan.Commands["Pair"].Execute(scan.NearbyDevices.First(d => d.Name.Replace("-", "") == "S7C0000016004"));
                Answer("Connecting to the sensor failed", "Abort", 60);
                Until(() => scan.IsScanning);
                Assert.Equal(typeof(ISensorScanPage), Navigation.CurrentPage);
                // Nothing was written because no connection was ever made.
                Assert.Empty(sensor.Written);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }
    }
}
