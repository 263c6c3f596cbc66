using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone;
using DRAVEVIO.SmartSensor.UI.Phone.Navigation;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Screens
{
    /// <summary>
    /// The asset screens as the app navigates to them (App, NavigationManager, PopupManager) against the cloud replacement.
    /// </summary>
    [Collection("AppTests")]
    public class DashboardScreenTests : IDisposable
    {
        private readonly StringWriter _text = new StringWriter();
        private readonly TextWriter _screen;
        private readonly WebApplication _cloud;
        private readonly string _url;
        private DRAVEVIO.SmartSensor.UI.Phone.App _app;
        private NavigationManager _navigation;
        private PopupManager _popups;
        private int _seen;

        public DashboardScreenTests()
        {
            _screen = TextWriter.Synchronized(_text);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            _cloud = SmartSensorCloud.CloudServer.Start(_url.TrimEnd('/'));
            Environment.SetEnvironmentVariable("SMARTSENSOR_API_URL", _url);
            Environment.SetEnvironmentVariable("SMARTSENSOR_APP_DATA", Directory.CreateTempSubdirectory("screen-tests-").FullName);
            Environment.SetEnvironmentVariable("SMARTSENSOR_USER", "ben@example.com");
            ((ConnectivityImplementation)CrossConnectivity.Current).SetConnected(true);
        }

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
            _app.OnDestroy();
        }

        [Fact]
        public void Deleting_an_asset_from_its_dashboard_with_a_reason_removes_it_from_the_cloud_and_the_phone()
        {
            var dashboard = OpenDashboard("Fan 4");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.DeleteAsset));
            Answer("Delete Fan 4", "Delete 1 machine scrapped");
            Until(() => !Cloud("api/v1/Assets").Any(a => (string)a["assetName"] == "Fan 4"));
            Until(() => !DependencyManager.Resolve<AssetRepository>().GetAllAsync().Result.Any(a => a.AssetName == "Fan 4"));
            _app.OnDestroy();
        }

        private AssetDashboardViewModel OpenDashboard(string assetName)
        {
            PostAsset(1, assetName);
            _app = new DRAVEVIO.SmartSensor.UI.Phone.App(null, false, new PhoneModule { Output = _screen });
            _app.SendStart();
            _navigation = DependencyManager.Resolve<NavigationManager>();
            _popups = DependencyManager.Resolve<PopupManager>();
            Answer("End user license agreement", "Accept");
            Answer("Language", "1");
            Answer("Jurisdiction", "No");
            var session = DependencyManager.Resolve<ISessionStore>();
            var done = new System.Collections.Generic.HashSet<Type>();
            Until(() =>
            {
                var page = _navigation.CurrentPage;
                if (_popups.OpenPopups.Any())
                    _popups.Answer("1");
                else if ((page == typeof(ITutorialPage) || page == typeof(ILoginPage)) && done.Add(page))
                    _navigation.CurrentViewModel.Commands[page == typeof(ITutorialPage) ? "Done" : "Login"].Execute(null);
                return page == typeof(IAssetListPage) && !_popups.OpenPopups.Any() && session.AuthSession?.OrganizationID != null;
            });
            var assets = DependencyManager.Resolve<AssetRepository>();
            Until(() => assets.GetAllAsync().Result.Any(a => a.AssetName == assetName));
            var asset = assets.GetAllAsync().Result.First(a => a.AssetName == assetName);
            _navigation.GoPageAsync<IAssetDashboardPage>(new AssetDashboardParameters(asset, DashboardCardType.Event)).Wait();
            var dashboard = (AssetDashboardViewModel)Page<IAssetDashboardPage>();
            Until(() => dashboard.MenuItems != null);
            return dashboard;
        }

        public void Dispose()
        {
            _cloud.StopAsync().GetAwaiter().GetResult();
        }

        private static DashboardMenuItem MenuItem(AssetDashboardViewModel dashboard, DashboardMenuAction action) =>
            dashboard.MenuItems.SelectMany(p => p.IsGroup ? p.SubItems : new[] { p }).First(p => p.Action == action);

        private IPageViewModel Page<TPage>()
        {
            Until(() => _navigation.CurrentPage == typeof(TPage) && !_popups.OpenPopups.Any());
            return _navigation.CurrentViewModel;
        }

        private void Answer(string title, string choice)
        {
            Until(() => _popups.OpenPopups.Any() && Screen().IndexOf($"== {title}", _seen, StringComparison.Ordinal) >= 0);
            _seen = Screen().Length;
            Assert.True(_popups.Answer(choice));
        }

        private HttpClient Client()
        {
            var client = new HttpClient();
            var login = client.PostAsync(_url + "Auth/BearerOAuth2", new StringContent("{\"grant_type\":\"client_credentials\"}", Encoding.UTF8, "application/json")).Result;
            var token = JObject.Parse(login.Content.ReadAsStringAsync().Result)["access_token"].ToString();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            return client;
        }

        private void PostAsset(int organizationId, string name)
        {
            using (var client = Client())
            {
                var body = $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":{organizationId},\"assetName\":\"{name}\",\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"SN-{name.GetHashCode():X}\",\"firmWareVersion\":\"9.4\",\"createdOn\":\"{DateTime.UtcNow:O}\"}}";
                client.PostAsync(_url + "api/v3/assets", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            }
        }

        private JArray Cloud(string path)
        {
            using (var client = Client())
                return JArray.Parse(client.GetStringAsync(_url + path).Result);
        }

        private string Screen()
        {
            lock (_screen)
                return _text.ToString();
        }

        private void Until(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, $"Timed out on {_navigation?.CurrentPage?.Name}; the screen:" + Environment.NewLine + Screen());
                Thread.Sleep(50);
            }
        }
    }
}
