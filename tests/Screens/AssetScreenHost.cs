using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.Connectivity.SDK.Tests.Screens
{
    /// <summary>
    /// The app started to an asset's dashboard, the asset monitored by a sensor in the cloud replacement.
    /// </summary>
    public abstract class AssetScreenHost : SensorScreenHost
    {
        protected AssetScreenHost(params string[] cloudArgs) : base(cloudArgs)
        {
        }

        /// <summary>
        /// This posts the asset to the cloud, then opens its dashboard in the app.
        /// </summary>
        protected AssetDashboardViewModel OpenDashboard(string assetName, int organizationId = 1)
        {
            PostMonitoredAsset(organizationId, assetName);
            return ShowDashboard(assetName);
        }

        /// <summary>Starts the app to the asset list and opens the dashboard of an asset the cloud holds.</summary>
        protected AssetDashboardViewModel ShowDashboard(string assetName)
        {
            // The wait is on the local repository, so the asset must have been synced from the
            // cloud before the dashboard can open.
            StartToAssetList();
            var assets = DependencyManager.Resolve<AssetRepository>();
            Until(() => assets.GetAllAsync().Result.Any(a => a.AssetName == assetName));
            var asset = assets.GetAllAsync().Result.First(a => a.AssetName == assetName);
            // This blocks on the navigation task, then waits for the page to be current with no
            // popup open before reading the view model.
            Navigation.GoPageAsync<IAssetDashboardPage>(new AssetDashboardParameters(asset, DashboardCardType.Event)).Wait();
            Until(() => Navigation.CurrentPage == typeof(IAssetDashboardPage) && !Popups.OpenPopups.Any());
            var dashboard = (AssetDashboardViewModel)Navigation.CurrentViewModel;
            Until(() => dashboard.MenuItems != null);
            return dashboard;
        }

        protected static DashboardMenuItem MenuItem(AssetDashboardViewModel dashboard, DashboardMenuAction action) =>
            dashboard.MenuItems.SelectMany(p => p.IsGroup ? p.SubItems : new[] { p }).First(p => p.Action == action);

        protected string Post(string path, object body, string user = null)
        {
            using (var client = Client(user))
                return client.PostAsync(Url + path, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result
                    .EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// This posts an asset and returns the assetID from the response. The sensor identifier
        /// comes from string.GetHashCode, which is the same for equal names within one run but may
        /// differ between runs. A null serial number and null properties are still sent, as null.
        /// </summary>
        protected int PostMonitoredAsset(int organizationId, string name, string serialNumber = null, object assetProperties = null, string firmwareVersion = "9.4")
        {
            var body = JsonConvert.SerializeObject(new
            {
                uniqueID = Guid.NewGuid(), organizationID = organizationId, assetName = name, serialNumber, assetTypeID = 1, sensorTypeID = 1,
                sensorIdentifier = $"SN-{name.GetHashCode():X}", firmWareVersion = firmwareVersion, createdOn = DateTime.UtcNow, assetProperties
            });
            using (var client = Client())
            {
                var response = client.PostAsync(Url + "api/v3/assets", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
                return (int)JObject.Parse(response.Content.ReadAsStringAsync().Result)["assetID"];
            }
        }
    }
}
