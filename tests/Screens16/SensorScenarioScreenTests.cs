using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Screens16
{
    /// <summary>
    /// The sensor scenarios reached from the menu and the dashboard: replacing a sensor, the MSR network configuration, the plant map.
    /// </summary>
    [Collection("AppTests")]
    public class SensorScenarioScreenTests : SensorScreenHost
    {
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
            RegisterSensor("S7C000001-6101", 1, "0");
            var plant = (int)Post("Plant", $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"plantName\":\"Harbour\",\"organizationID\":1,\"locationLatitude\":\"60.17\",\"locationLongitude\":\"24.94\"}}")["plantID"];
            Post("api/v3/assets", $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"Crane motor\",\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"S7C000001-6101\",\"firmWareVersion\":\"2.7.1\",\"plantID\":{plant}}}");
            StartToAssetList();
            Until(() => ((AssetListViewModel)Navigation.CurrentViewModel).Assets.Any(a => a.AssetName == "Crane motor"));
            Menu("GoPlantLocation");
            var location = Page<IPlantLocationPage, PlantLocationViewModel>();
            Until(() => location.PlantList?.Any() == true);
            location.Commands["ShowPlantAssets"].Execute(plant);
            Answer("Harbour", "1");
            Assert.Equal("Crane motor", Page<IAssetDashboardPage, AssetDashboardViewModel>().Asset.AssetName);
        }
    }
}
