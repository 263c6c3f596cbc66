using System;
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
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Screens
{
    /// <summary>
    /// The asset screens as the app navigates to them (App, NavigationManager, PopupManager) against the cloud replacement.
    /// </summary>
    [Collection("AppTests")]
    public class DashboardScreenTests : SensorScreenHost
    {
        [Fact]
        public void The_dashboard_of_an_asset_marks_it_favorite_and_logs_a_maintenance_event_in_the_cloud()
        {
            var dashboard = OpenDashboard("Fan 3");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.AddToFavorites));
            Until(() => Cloud("api/v1/Assets").Any(a => (string)a["assetName"] == "Fan 3" && (bool?)a["isFavourite"] == true));
            Assert.True(dashboard.Asset.IsFavorite);

            dashboard.Commands["AddNewEvent"].Execute(null);
            Answer("Title_AddEvent", "OK");
            Until(() => Cloud("EventLog?eventLogType=Maintenance").Any(e => (int?)e["assetID"] == dashboard.Asset.AssetID));
        }

        [Fact]
        public void Deleting_an_asset_from_its_dashboard_with_a_reason_removes_it_from_the_cloud_and_the_phone()
        {
            var dashboard = OpenDashboard("Fan 4");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.DeleteAsset));
            Answer("Delete Fan 4", "Delete 1 machine scrapped");
            Until(() => !Cloud("api/v1/Assets").Any(a => (string)a["assetName"] == "Fan 4"));
            Until(() => !DependencyManager.Resolve<AssetRepository>().GetAllAsync().Result.Any(a => a.AssetName == "Fan 4"));
        }

        private AssetDashboardViewModel OpenDashboard(string assetName)
        {
            PostMonitoredAsset(1, assetName);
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

        private void PostMonitoredAsset(int organizationId, string name)
        {
            using (var client = Client())
            {
                var body = $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":{organizationId},\"assetName\":\"{name}\",\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"SN-{name.GetHashCode():X}\",\"firmWareVersion\":\"9.4\",\"createdOn\":\"{DateTime.UtcNow:O}\"}}";
                client.PostAsync(Url + "api/v3/assets", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            }
        }
    }
}
