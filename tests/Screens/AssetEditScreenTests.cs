using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Tests.Screens16;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Simulation;
using SkiaSharp;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Screens
{
    /// <summary>
    /// Editing an asset from its dashboard (info, mounting, nameplate, pictures) and adding a plant, against the cloud replacement.
    /// </summary>
    [Collection("AppTests")]
    public class AssetEditScreenTests : SensorScreenHost
    {
        [Fact]
        public void Edited_asset_info_reaches_the_cloud()
        {
            var dashboard = OpenDashboard("Pump 1");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.EditAssetInformation));
            var info = Page<ISetAssetInfoPage, SetAssetInfoViewModel>();
            Until(() => info.AssetName == "Pump 1");
            info.AssetName = "Pump 1b";
            info.Description = "Cooling water";
            info.SerialNumber = "P-778";
            info.Commands["Done"].Execute(null);
            Until(() => Cloud("api/v1/Assets").Any(a => (string)a["assetName"] == "Pump 1b" && (string)a["description"] == "Cooling water"));
        }

        [Fact]
        public void Edited_mounting_reaches_the_cloud()
        {
            var dashboard = OpenDashboard("Pump 2");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.EditMountingInformation));
            var mounting = Page<ISetAssetMountingPage, SetAssetMountingViewModel>();
            Until(() => mounting.MountingNameplateItems?.Any() == true);
            var values = new[] { "FlangeMount", "Bottom", "Landscape" };
            for (var page = 0; page < mounting.MountingNameplateItems.Count(); page++)
            {
                mounting.Commands["ChangePage"].Execute(page);
                mounting.Commands["SetMountingValue"].Execute(values[page]);
            }
            mounting.Commands["Done"].Execute(null);
            Until(() => Cloud("api/v1/Assets").Any(a => a["assetProperties"].Any(p => (string)p["assetPropertyType"] == "TerminalBoxPosition" && (string)p["assetPropertyValue"] == "Bottom")));
        }

        [Fact]
        public void A_picture_picked_from_the_gallery_and_set_as_default_reaches_the_cloud()
        {
            var folder = Directory.CreateTempSubdirectory("a15-pictures-").FullName;
            using (var bitmap = new SKBitmap(320, 240))
            using (var file = File.Create(Path.Combine(folder, "pump.png")))
            {
                bitmap.Erase(SKColors.SteelBlue);
                bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            }
            Environment.SetEnvironmentVariable("SMARTSENSOR_PICTURES", folder);
            var dashboard = OpenDashboard("Pump 3");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.AddEditPhoto));
            var pictures = Page<IPictureListPage, PictureListViewModel>();
            pictures.Commands["OpenGallery"].Execute(null);
            Page<IPictureDetailPage, PictureDetailViewModel>().Commands["SetDefaultImage"].Execute(null);
            Until(() => Navigation.CurrentPage == typeof(IPictureListPage) && pictures.CurrentDefaultPicture.UnsavedFullSizePictureContent != null);
            pictures.Commands["Done"].Execute(null);
            Until(() => Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Pump 3")["assetPictures"].Select(p => (string)p["pictureType"]).OrderBy(t => t).SequenceEqual(new[] { "AssetImage", "Attachment" }));
            Environment.SetEnvironmentVariable("SMARTSENSOR_PICTURES", null);
        }

        [Fact]
        public void A_plant_added_while_editing_the_asset_info_reaches_the_cloud()
        {
            Environment.SetEnvironmentVariable("SMARTSENSOR_POSITION", "59.3326,18.0649");
            Environment.SetEnvironmentVariable("SMARTSENSOR_ADDRESS", "{\"CountryCode\":\"SE\",\"Locality\":\"Stockholm\",\"PostalCode\":\"11122\",\"Thoroughfare\":\"Drottninggatan\"}");
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "S7C0000015401");
            try
            {
                var dashboard = OpenDashboard("Pump 4", "S7C000001-5401");
                dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.EditAssetInformation));
                var info = Page<ISetAssetInfoPage, SetAssetInfoViewModel>();
                Until(() => info.ShowAddPlant && info.SelectedPlant != null);
                info.Commands["AddPlant"].Execute(null);
                var plant = Page<IAddPlantPage, AddPlantViewModel>();
                Until(() => plant.Plant.Country != null);
                (plant.Plant.Name, plant.Plant.Industry) = ("Harbour", plant.Industries.First());
                plant.Commands["Done"].Execute(null);
                Until(() => Navigation.CurrentPage == typeof(ISetAssetInfoPage) && info.SelectedPlant?.Label == "Harbour");
                info.SerialNumber = "P-4";
                info.Commands["Done"].Execute(null);
                Until(() => Cloud("api/v1/Assets").Any(a => (string)a["plantName"] == "Harbour"));
                var added = Cloud("Plant").Single(p => (string)p["plantName"] == "Harbour");
                Assert.Equal(("Stockholm", "SE", 1), ((string)added["city"], (string)added["countryCode"], (int)added["industryTypeID"]));
            }
            finally
            {
                BleSimulation.Remove(sensor);
                Environment.SetEnvironmentVariable("SMARTSENSOR_POSITION", null);
            }
        }

        private AssetDashboardViewModel OpenDashboard(string assetName, string sensorId = null)
        {
            PostPlant("Plant A", 1);
            var plantId = (int)Cloud("Plant").Last()["plantID"];
            using (var client = Client())
            {
                var body = $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"{assetName}\",\"plantID\":{plantId},\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"{sensorId ?? "SN-" + assetName}\",\"firmWareVersion\":\"2.7.1\",\"createdOn\":\"{DateTime.UtcNow:O}\"}}";
                client.PostAsync(Url + "api/v3/assets", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            }
            StartToAssetList();
            var list = (AssetListViewModel)Navigation.CurrentViewModel;
            if (sensorId != null)
                list.Commands["SelectFilterItem"].Execute(list.MenuItems.First(m => m.Id == (int)MenuFilterAction.InRange));
            var assets = DependencyManager.Resolve<MemoryStorage<AssetExtendedResponse>>();
            Until(() => assets.Items.Any(a => a.AssetName == assetName && (sensorId == null || a.SensorRange != SensorRange.OutOfRange)));
            Navigation.GoPageAsync<IAssetDashboardPage>(new AssetDashboardParameters(assets.Items.First(a => a.AssetName == assetName), DashboardCardType.Event));
            var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
            Until(() => dashboard.MenuItems != null && !Popups.OpenPopups.Any());
            return dashboard;
        }

        private static DashboardMenuItem MenuItem(AssetDashboardViewModel dashboard, DashboardMenuAction action) =>
            dashboard.MenuItems.SelectMany(p => p.IsGroup ? p.SubItems : new[] { p }).First(p => p.Action == action);
    }
}
