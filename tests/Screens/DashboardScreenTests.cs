using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Screens
{
    /// <summary>
    /// The asset screens as the app navigates to them (App, NavigationManager, PopupManager) against the cloud replacement.
    /// </summary>
    [Collection("AppTests")]
    public class DashboardScreenTests : AssetScreenHost
    {
        [Fact]
        public void The_dashboard_of_an_asset_marks_it_favorite_and_logs_a_maintenance_event_with_its_description_in_the_cloud()
        {
            var dashboard = OpenDashboard("Fan 3");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.AddToFavorites));
            // The favorite must reach both the cloud and the dashboard's own asset, and each is
            // awaited.
            Until(() => Cloud("api/v1/Assets").Any(a => (string)a["assetName"] == "Fan 3" && (bool?)a["isFavourite"] == true));
            Until(() => dashboard.Asset.IsFavorite);

            dashboard.Commands["AddNewEvent"].Execute(null);
            Answer("Add event", "OK");
            // The description comes from the app's localization, so the check holds in any
            // language.
            var description = DependencyManager.Resolve<ILocalization>().GetString("Text_MaintenanceEvent");
            Until(() => Cloud("EventLog?eventLogType=Maintenance").Any(e => (int?)e["assetID"] == dashboard.Asset.AssetID && (string)e["eventLogDescription"] == description));
        }

        [Fact]
        public void The_dashboard_offers_the_update_of_a_newer_firmware_file_in_the_cloud()
        {
            // The asset's firmware is 2.6.0, older than the file the cloud offers.
            PostMonitoredAsset(1, "Fan 12", firmwareVersion: "2.6.0");
            StartToAssetList();
            var assets = DependencyManager.Resolve<AssetRepository>();
            // The dashboard is opened with the stored asset, so this waits until the sync has
            // stored it.
            Until(() => assets.GetAllAsync().Result.Any(a => a.AssetName == "Fan 12"));
            Navigation.GoPageAsync<IAssetDashboardPage>(new AssetDashboardParameters(assets.GetAllAsync().Result.First(a => a.AssetName == "Fan 12"), DashboardCardType.Event)).Wait();
            Answer("Firmware update available", "Remind me later");
        }

        [Fact]
        public void The_asset_list_offers_the_asset_types_and_shows_the_picture_another_phone_posted()
        {
            var assetId = PostMonitoredAsset(1, "Fan 10");
            // The picture is posted straight to the cloud, as another phone would. Its three bytes
            // only need to arrive.
            Post($"api/v1/Assets/{assetId}/Pictures", new { uniqueId = Guid.NewGuid().ToString(), pictureType = "AssetImage", fileContent = Convert.ToBase64String(new byte[] { 1, 2, 3 }) });
            StartToAssetList();
            var list = (AssetListViewModel)Navigation.CurrentViewModel;
            // Waits until the asset types have loaded into the list.
            Until(() => list.AssetTypes.Any(t => t.Id == (int)AssetTypeId.Motor && t.Description == "1"));
            Until(() => DependencyManager.Resolve<MemoryStorage<AssetExtendedResponse>>().Items.Any(a => a.AssetName == "Fan 10" && a.AssetImageSource != null));
        }

        [Fact]
        public void The_asset_card_names_the_asset_type_and_the_nameplate_properties_as_the_package_drop_does()
        {
            PostMonitoredAsset(1, "Fan 32", assetProperties: new[] { new { assetPropertyType = "Nameplate_Voltage", assetPropertyValue = "400" } });
            var asset = (DashboardAssetDataSource)ShowDashboard("Fan 32").DashboardCards.Single(c => c.Type == DashboardCardType.Asset).DataSource;
            Until(() => asset.MandatoryValues.Any());
            // Asset type 1 shows as "Motor", and the nameplate property shows as "Voltage: 400".
            Assert.Equal(("Motor", "Voltage: 400"), (asset.AssetType, asset.MandatoryValues.First().ToString()));
        }

        [Fact]
        public void Deleting_an_asset_from_its_dashboard_with_a_reason_removes_it_from_the_cloud_and_the_phone()
        {
            // "Fan 5" is posted only so the last check can show that the list drops the deleted
            // asset and no other.
            PostMonitoredAsset(1, "Fan 5");
            var dashboard = OpenDashboard("Fan 4");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.DeleteAsset));
            Answer("Delete Fan 4", "Delete 1 machine scrapped");
            // The asset must leave the cloud, the local store and the in-memory list, and each is
            // awaited in turn.
            Until(() => !Cloud("api/v1/Assets").Any(a => (string)a["assetName"] == "Fan 4"));
            Until(() => !DependencyManager.Resolve<AssetRepository>().GetAllAsync().Result.Any(a => a.AssetName == "Fan 4"));
            var listed = DependencyManager.Resolve<MemoryStorage<AssetExtendedResponse>>().Items;
            Until(() => !listed.Any(a => a.AssetName == "Fan 4"));
            Assert.Contains(listed, a => a.AssetName == "Fan 5"); // the list drops the deleted asset only
        }
    }
}
