using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Net;
using System.Net.Sockets;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Logic.ViewModels.AdvancedMeasurement;
using Newtonsoft.Json.Linq;
using MSRDevice;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorScreens
{
    /// <summary>
    /// The sensor scenarios reached from the menu and the dashboard: replacing a sensor, the MSR network configuration, the plant map.
    /// </summary>
    [Collection("AppTests")]
    public class SensorScenarioScreenTests : SensorScreenHost
    {
        public SensorScenarioScreenTests() : base("--FirmwareFolder", Firmwares())
        {
        }

        /// <summary>
        /// The cloud serves firmware from this folder. Besides the sensor type 6 file, it holds one
        /// for sensor type 1 at 2.7.1, the version the assets below are posted with.
        /// </summary>
        private static string Firmwares()
        {
            var folder = Firmware("6_1.0.0.bin");
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(folder, "1_2.7.1.bin"), new byte[16]);
            return folder;
        }

        /// <summary>
        /// Posts JSON with the app's client and returns the parsed reply. A non-success status
        /// throws here, so a rejected setup fails the test at the post itself.
        /// </summary>
        private JObject Post(string path, string body)
        {
            using (var client = Client())
            {
                var response = client.PostAsync(Url + path, new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
                return JObject.Parse(response.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void PlantLocation_MapOfAPlantOpensTheDashboardOfTheAssetSelected()
        {
            RegisterSensor("S7C000001-6111", 1, "0");
            // The plant ID the cloud assigns is used both in the asset's plantID and as the
            // parameter of ShowPlantAssets.
            var plant = (int)Post("Plant", $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"plantName\":\"Harbour\",\"organizationID\":1,\"locationLatitude\":\"60.17\",\"locationLongitude\":\"24.94\"}}")["plantID"];
            Post("api/v3/assets", $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"Crane motor\",\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"S7C000001-6111\",\"firmWareVersion\":\"2.7.1\",\"plantID\":{plant}}}");
            StartToAssetList();
            Until(() => ((AssetListViewModel)Navigation.CurrentViewModel).Assets.Any(a => a.AssetName == "Crane motor"));
            Menu("GoPlantLocation");
            var location = Page<IPlantLocationPage, PlantLocationViewModel>();
            Until(() => location.PlantList?.Any() == true);
            location.Commands["ShowPlantAssets"].Execute(plant);
            // The popup is titled with the plant name, and choice 1 is the only asset posted in
            // that plant.
            Answer("Harbour", "1");
            Assert.Equal("Crane motor", Page<IAssetDashboardPage, AssetDashboardViewModel>().Asset.AssetName);
        }
    
        [Fact]
        public void AddAsset_MsrSensorPairedByItsSerial_GetsTheNetworkConfigurationEnteredInThePopup()
        {
            // Port 0 asks the system for a free port, which is released again so the simulated MSR
            // device can listen on it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var sensor = new MSRDeviceService($"http://127.0.0.1:{port}/", "M1616001", "M1616001");
            sensor.Start();
            RestApiSettings.BaseAddress = sensor.Address;
            RegisterSensor("M1616001", 6, "M1616001");
            StartToAssetList();
            Menu("AddAsset");
            Page<ISensorScanPage, SensorScanViewModel>().Commands["PairByQRCode"].Execute(null);
            Page<IBarcodeScanPage, BarcodeScanViewModel>().Commands["SendActivationCode"].Execute("M1616001");
            // Each answer is the button followed by field=value settings. Turning DHCP off without
            // addresses brings the "all fields" message, so only the last answer carries every
            // static field.
            Answer("Network configuration", "Done");
            Answer("Network configuration", "Done LanConfig.AutoDHCP=false");
            Answer("Message", "OK"); // all fields to be completed
            Answer("Network configuration", "Done LanConfig.AutoDHCP=false LanConfig.IPAddress=10.1.6.16 LanConfig.SubnetMask=255.255.255.0 LanConfig.Gateway=10.1.6.1 LanConfig.Dns1=10.1.6.2 LanConfig.Dns2=10.1.6.3");
            Until(() => sensor.DeviceInfo["Network"] != null);
            // AutoDHCP=false in the popup shows on the device as StaticDhcp true. The mask and DNS
            // values are not checked.
            Assert.Equal(("10.1.6.16", "10.1.6.1", true), ((string)sensor.DeviceInfo["Network"]["Lan"]["Address"], (string)sensor.DeviceInfo["Network"]["Lan"]["Gateway"], (bool)sensor.DeviceInfo["Network"]["Lan"]["StaticDhcp"]));
        }
    
        [Fact]
        public void Dashboard_AdvancedMeasurement_WithTheSensorUnreachable_ContinuesToTheLaserWarningThenTheMeasurementPage()
        {
            RegisterSensor("S7C000001-6113", 1, "0");
            Post("api/v3/assets", $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"Fan 6113\",\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"S7C000001-6113\",\"firmWareVersion\":\"2.7.1\"}}");
            StartToAssetList();
            var list = (AssetListViewModel)Navigation.CurrentViewModel;
            Until(() => list.Assets.Any(a => a.AssetName == "Fan 6113"));
            list.Commands["GoDashboard"].Execute(list.Assets.First(a => a.AssetName == "Fan 6113"));
            var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
            Until(() => dashboard.MenuItems != null);
            // Menu items may be groups, so one level is flattened to find the action wherever it
            // sits.
            dashboard.Commands["SelectMenuItem"].Execute(dashboard.MenuItems.SelectMany(p => p.IsGroup ? p.SubItems : new[] { p }).First(p => p.Action == DashboardMenuAction.AdvancedMeasurement));
            Answer("Advanced measurement", "Ok");
            // Sensor 6113 is only registered in the cloud and has no simulated device, so reading
            // fails. The longer wait covers that failed attempt.
            Answer("Reading the measurements failed", "Continue", 90);
            Page<ILaserWarningPage, LaserWarningViewModel>().Commands["Acknowledge"].Execute(null);
            Page<IAdvancedMeasurementPage, AdvancedMeasurementViewModel>();
        }
    
        [Fact]
        public void Dashboard_ReplaceSensor_TheNewSensorInRangeTakesOverTheAssetInTheCloud()
        {
            // The simulated sensor answers each request byte sequence with the reply bytes given.
            var sensor = SensorJobs.SmartSensorJobTests.Sensor("S7C0000016115").Answer(Hex.ToBytes("21 42"), Hex.ToBytes("25 00 00"))
                .Answer(Hex.ToBytes("21 22"), Hex.ToBytes("25 00 0C")).Answer(Hex.ToBytes("21 2A"), Hex.ToBytes("22 00")).Answer(Hex.ToBytes("21 4A"), Hex.ToBytes("22 00"));
            // The configuration is 17 zero bytes followed by their checksum, high byte first. A
            // checksum of 0x1234 appends 0x12, 0x34.
            var crc = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils.SensorUtils.ComputeChecksum(new byte[17]);
            var config = new byte[17].Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray();
            SensorJobs.SmartSensorJobTests.AnswerConfiguration(sensor, config);
            try
            {
                PostAsset("Group keeper", 1, 7);
                // 6114 is the asset's current sensor and has no simulated device, hence "Old
                // sensor not in range". 6115 is the simulated one that takes over.
                RegisterSensor("S7C000001-6114", 1, "0");
                RegisterSensor("S7C000001-6115", 1, "0");
                Post("api/v3/assets", $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"Motor R\",\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"S7C000001-6114\",\"firmWareVersion\":\"2.7.1\",\"configurationProfileIDs\":[11]}}");
                StartToAssetList();
                var list = (AssetListViewModel)Navigation.CurrentViewModel;
                Until(() => list.Assets.Any(a => a.AssetName == "Motor R"));
                list.Commands["GoDashboard"].Execute(list.Assets.First(a => a.AssetName == "Motor R"));
                var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
                Until(() => dashboard.MenuItems != null);
                dashboard.Commands["SelectMenuItem"].Execute(dashboard.MenuItems.SelectMany(p => p.IsGroup ? p.SubItems : new[] { p }).First(p => p.Action == DashboardMenuAction.ReplaceSensor));
                Answer("Replace sensor", "1");
                var scan = Page<ISensorScanPage, SensorScanViewModel>();
                // The advertised name has no dash while the cloud ID does, so names are compared
                // without dashes.
                Until(() => scan.NearbyDevices.Any(d => d.Name.Replace("-", "") == "S7C0000016115"));
                scan.Commands["Pair"].Execute(scan.NearbyDevices.First(d => d.Name.Replace("-", "") == "S7C0000016115"));
                Answer("Old sensor not in range", "Continue", 60);
                Answer("The sensor was replaced.", "OK", 60);
                Assert.Equal("S7C000001-6115", (string)Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Motor R")["sensor"]["sensorIdentifier"]);
                Page<IAssetDashboardPage, AssetDashboardViewModel>();
            }
            finally
            {
                // Removed even when the test fails, so the simulated sensor does not show in the
                // scans of later tests.
                BleSimulation.Remove(sensor);
            }
        }
    }
}
