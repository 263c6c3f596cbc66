using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using MSRDevice;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Commissioning
{
    /// <summary>
    /// An MSR paired by its serial and commissioned to a new motor with the cloud's shipped data: its own jobs log in, read its
    /// firmware, set its network and API key, read and write its nameplate; the sensor makes the asset in the cloud.
    /// </summary>
    [Collection("AppTests")]
    public class MsrCommissionTests : SensorScreenHost
    {
        [Fact]
        public void AddAsset_MsrPairedByItsSerial_IsCommissionedWithTheNameplateTypedOnThePage()
        {
            // Port 0 lets the OS pick a free port. The listener is stopped so the simulated MSR
            // can bind the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var sensor = new MSRDeviceService($"http://127.0.0.1:{port}/", "M1633001", "M1633001")
            {
                Nameplate = JsonNode.Parse("{\"Machine\":{\"Voltage\":400,\"Current\":12.5,\"Speed\":1480,\"PowerFact\":0.85,\"Power\":5.5,\"LineFrequency\":50,\"DSBearing\":\"6316\",\"NDSBearing\":\"6313\"}}")
            };
            sensor.Start();
            // REST calls from the app now go to the simulated MSR.
            RestApiSettings.BaseAddress = sensor.Address;
            PostPlant("Riverside", 1);
            RegisterSensor("M1633001", 6, "M1633001");
            StartToAssetList();
            Menu("AddAsset");
            // QR pairing with the activation code sent straight to the page, so no camera is
            // involved.
            Page<ISensorScanPage, SensorScanViewModel>().Commands["PairByQRCode"].Execute(null);
            Page<IBarcodeScanPage, BarcodeScanViewModel>().Commands["SendActivationCode"].Execute("M1633001");
            Answer("Network configuration", "Done");
            Answer("Network configuration", "Done"); // LAN with DHCP
            CompleteAssetInfo("Conveyor 33", "3GAA-3301");
            var nameplate = Page<ISetNameplatePage, SetNameplateViewModel>();
            Until(() => nameplate.NameplateList?.Any(p => p.PropertyType == "Nameplate_Speed" && p.PrimaryValue == "1480") == true); // as the sensor holds it
            // 690 overwrites the 400 read from the sensor. It is asserted on both the sensor and
            // the cloud asset.
            nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_Voltage").PrimaryValue = "690";
            nameplate.Commands["Done"].Execute(null);
            nameplate.Commands["Done"].Execute(null);
            Until(() => Popups.OpenPopups.Any()); // the optional parameters: not now
            Popups.Answer("2");
            Until(() => Popups.OpenPopups.Any(), 60); // added: to the dashboard
            Popups.Answer("1");

            Assert.Equal("Conveyor 33", Page<IAssetDashboardPage, AssetDashboardViewModel>().Asset.AssetName);
            // The sensor's own state: commissioned, API key set, and the voltage written back.
            Assert.Equal((true, true, 690d), ((bool)sensor.DeviceInfo["IsCommissioned"], (bool)sensor.DeviceInfo["IsApiKeySet"], (double)sensor.Nameplate["Machine"]["Voltage"]));
            var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Conveyor 33");
            Assert.Equal(("M1633001", "690", "1480"), ((string)asset["sensor"]["sensorIdentifier"],
                (string)asset["assetProperties"].Single(p => (string)p["assetPropertyType"] == "Nameplate_Voltage")["assetPropertyValue"],
                (string)asset["assetProperties"].Single(p => (string)p["assetPropertyType"] == "Nameplate_Speed")["assetPropertyValue"]));
        }
    }
}
