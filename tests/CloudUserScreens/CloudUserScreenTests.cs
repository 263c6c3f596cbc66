using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Tests.Screens;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.CloudUserScreens
{
    /// <summary>
    /// What each user of the cloud sees of it from the app: their own organization and units, the plant map, trends, the running
    /// state threshold, and the menu items for managed users and admins.
    /// </summary>
    [Collection("AppTests")]
    public class CloudUserScreenTests : AssetScreenHost
    {
        /// <summary>
        /// The running state test's sensor type 3 on firmware 3.2.8 and the managed user test's
        /// type 1 on 2.7.1 match these file names.
        /// </summary>
        private static readonly string Firmwares = Firmware("3_3.2.8.bin");

        /// <summary>
        /// Carl is the managed user that the theory below relies on.
        /// </summary>
        public CloudUserScreenTests() : base("--ManagedUsers", "carl@example.com", "--FirmwareFolder", Firmwares)
        {
            // xUnit builds the class once per test, so this file is rewritten before each one.
            File.WriteAllBytes(Path.Combine(Firmwares, "1_2.7.1.bin"), new byte[16]);
        }

        [Fact]
        public void A_user_signing_in_after_another_gets_an_empty_private_organization_of_their_own()
        {
            // Organization 1 becomes Carl's. Dora must not see its asset after she signs in.
            PostAsset("Fan 1", 1);
            StartToAssetList();
            var session = DependencyManager.Resolve<ISessionStore>();
            var carls = session.AuthSession.OrganizationID;
            var list = (AssetListViewModel)Navigation.CurrentViewModel;
            Until(() => list.Assets.Any(a => a.AssetName == "Fan 1"));
            Menu("Logout");
            Answer("Log out", "Yes");
            // The next login signs in as Dora.
            Environment.SetEnvironmentVariable("SMARTSENSOR_USER", "dora@example.com");
            Until(() => Navigation.CurrentPage == typeof(ILoginPage));
            Navigation.CurrentViewModel.Commands["Login"].Execute(null);
            Shown("Synchronisation finished");
            Until(() => Navigation.CurrentPage == typeof(IAssetListPage));
            // Dora gets a new private organization, not Carl's, and it holds no assets.
            Assert.Equal(("dora@example.com", true), (session.AuthSession.UserName, session.AuthSession.IsPrivateOrganization));
            Assert.NotEqual(carls, session.AuthSession.OrganizationID);
            Assert.Empty(((AssetListViewModel)Navigation.CurrentViewModel).Assets);
        }

        [Fact]
        public void The_plant_map_lists_the_monitored_assets_of_a_plant_and_opens_one()
        {
            // The returned plantID links both assets and is passed to ShowPlantAssets.
            var plant = (int)JObject.Parse(Post("Plant", new { uniqueID = Guid.NewGuid(), plantName = "Harbour", organizationID = 1, locationLatitude = "57.7", locationLongitude = "11.97" }))["plantID"];
            Post("api/v3/assets", new { uniqueID = Guid.NewGuid(), organizationID = 1, assetName = "Fan P", assetTypeID = 1, sensorTypeID = 1, sensorIdentifier = "SN-FanP", plantID = plant });
            // This asset has no sensor, so it is not a monitored asset of the plant.
            Post("api/v3/assets", new { uniqueID = Guid.NewGuid(), organizationID = 1, assetName = "Spare P", assetTypeID = 1, plantID = plant });
            StartToAssetList();
            Menu("GoPlantLocation");
            var map = Page<IPlantLocationPage, PlantLocationViewModel>();
            Until(() => map.PlantList?.Any() == true);
            map.Commands["ShowPlantAssets"].Execute(plant);
            Answer("Harbour", "1");
            // Only the text after the last Harbour header belongs to the popup just answered.
            Assert.DoesNotContain("Spare P", Screen().Substring(Screen().LastIndexOf("== Harbour")));
            // Choosing the first entry opens the only monitored asset.
            Assert.Equal("Fan P", Page<IAssetDashboardPage, AssetDashboardViewModel>().Asset.AssetName);
        }

        [Fact]
        public void Trend_values_show_with_the_decimals_of_their_measurement_type()
        {
            var assetId = PostMonitoredAsset(1, "Motor T");
            // One OverallVibration value of 8.047 is stored an hour before now.
            Post("Measurement/Load", new
            {
                assetID = assetId, uniqueID = Guid.NewGuid(), measurementTakenOn = DateTime.UtcNow, trendData = new[]
                {
                    new { uniqueID = Guid.NewGuid(), measurementCreatedOn = DateTime.UtcNow.AddHours(-1), trendValues = new[] { new { measurementTypeCode = "OverallVibration", value = "8.047" } } }
                }
            });
            ShowDashboard("Motor T").Commands["ShowTrendData"].Execute(null);
            var trend = Page<ITrendDataPage, TrendDataViewModel>();
            Until(() => trend.HistoricalDataFirst?.Any() == true);
            // OverallVibration shows two decimals, so 8.047 reads as 8.05.
            Assert.Equal(8.05, trend.HistoricalDataFirst.Single().Value);
        }

        [Fact]
        public void The_running_state_threshold_shows_in_the_unit_an_imperial_user_reads()
        {
            // The sensor is registered as type 3 so the cloud accepts it for the asset below.
            RegisterSensor("EDWIN-2701", 3, "0");
            Post("api/v3/assets", new { uniqueID = Guid.NewGuid(), organizationID = 1, assetName = "Bearing 1", assetTypeID = 3, sensorTypeID = 3, sensorIdentifier = "EDWIN-2701", firmWareVersion = "3.2.8" });
            StartToAssetList(MeasurementUnitStandard.Imperial);
            var list = (AssetListViewModel)Navigation.CurrentViewModel;
            Until(() => list.Assets.Any(a => a.AssetName == "Bearing 1"));
            list.Commands["GoDashboard"].Execute(list.Assets.First(a => a.AssetName == "Bearing 1"));
            var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
            // The calibration group appears only once the dashboard menu has loaded.
            Until(() => dashboard.MenuItems?.Any(i => i.Action == DashboardMenuAction.GroupCalibration) == true);
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.CalibrateRunningState));
            // Even for an imperial user the threshold stays in g.
            Answer("Calibrate the running state", "Skip");
            Shown("[threshold in g]"); // the acceleration RMS it is calibrated on
        }

        [Theory]
        [InlineData("carl@example.com", true)] // a managed user (the cloud's setting) in the private organization made for him (its admin)
        [InlineData("dora@example.com", false)] // in an organization another user created
        public void Spare_parts_product_info_and_raw_data_are_offered_to_managed_users_and_admins(string user, bool offered)
        {
            // Organization 1 is Carl's private organization, and he is its admin.
            var organization = 1;
            if (!offered)
            {
                // Erin creates Acme first, so Dora only joins it and is not its admin.
                Post("User/Organization", new { organizationName = "Acme" }, "erin@example.com");
                using (var client = Client(user))
                    organization = (int)JObject.Parse(client.PutAsync(Url + "User/Organization", new StringContent("{\"organizationName\":\"Acme\"}", Encoding.UTF8, "application/json")).Result
                        .EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result)["organizationID"];
                Environment.SetEnvironmentVariable("SMARTSENSOR_USER", user);
            }
            PostMonitoredAsset(organization, "Motor M", firmwareVersion: "2.7.1");
            if (!offered) // an admin's raw data request failed
                Post("Sensor/Feature", new { sensorIdentifier = $"SN-{"Motor M".GetHashCode():X}", sensorTypeID = 1, features = new[] { new { featureKey = "RawDataCollectionRequest", featureValue = 3 } } });
            var dashboard = ShowDashboard("Motor M");
            // Items inside groups count as well, so the group entries are flattened.
            Func<DashboardMenuAction[]> actions = () => dashboard.MenuItems.SelectMany(p => p.IsGroup ? p.SubItems : new[] { p }).Select(p => p.Action).ToArray();
            // Without this wait, a menu that hasn't loaded yet would pass the absence check below.
            Until(() => actions().Contains(DashboardMenuAction.AddToFavorites));
            Assert.Equal((offered, offered), (actions().Contains(DashboardMenuAction.SparePartsInfo), actions().Contains(DashboardMenuAction.RetrieveRawData)));
            Navigation.ShowNavigationMenu();
            var menu = (NavigationViewModel)Navigation.NavigationMenu;
            // Product information in the navigation menu follows the same rule as the dashboard
            // items.
            Until(() => menu.IsQueryProductInformationEnabled == offered);
        }
    }
}
