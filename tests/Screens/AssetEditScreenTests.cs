using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Tests.Screens16;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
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

        private AssetDashboardViewModel OpenDashboard(string assetName)
        {
            PostPlant("Plant A", 1);
            var plantId = (int)Cloud("Plant").Last()["plantID"];
            using (var client = Client())
            {
                var body = $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"{assetName}\",\"plantID\":{plantId},\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"SN-{assetName.GetHashCode():X}\",\"firmWareVersion\":\"9.4\",\"createdOn\":\"{DateTime.UtcNow:O}\"}}";
                client.PostAsync(Url + "api/v3/assets", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            }
            StartToAssetList();
            var assets = DependencyManager.Resolve<AssetRepository>();
            Until(() => assets.GetAllAsync().Result.Any(a => a.AssetName == assetName));
            var asset = assets.GetAllAsync().Result.First(a => a.AssetName == assetName);
            Navigation.GoPageAsync<IAssetDashboardPage>(new AssetDashboardParameters(asset, DashboardCardType.Event)).Wait();
            Until(() => Navigation.CurrentPage == typeof(IAssetDashboardPage) && !Popups.OpenPopups.Any());
            var dashboard = (AssetDashboardViewModel)Navigation.CurrentViewModel;
            Until(() => dashboard.MenuItems != null);
            return dashboard;
        }

        private static DashboardMenuItem MenuItem(AssetDashboardViewModel dashboard, DashboardMenuAction action) =>
            dashboard.MenuItems.SelectMany(p => p.IsGroup ? p.SubItems : new[] { p }).First(p => p.Action == action);
    }
}
