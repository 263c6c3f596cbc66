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
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone;
using DRAVEVIO.SmartSensor.UI.Phone.Navigation;
using Microsoft.AspNetCore.Builder;
using Plugin.Connectivity;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.App
{
    [CollectionDefinition(nameof(AppTests), DisableParallelization = true)]
    public class AppCollection
    {
    }

    /// <summary>
    /// The app from its start, through App, the navigation and the popups, against the cloud replacement.
    /// </summary>
    [Collection(nameof(AppTests))]
    public class AppTests : IDisposable
    {
        private readonly StringWriter _text = new StringWriter();
        private readonly TextWriter _screen;
        private readonly WebApplication _cloud;
        private readonly string _url;
        private NavigationManager _navigation;
        private PopupManager _popups;
        private int _seen;

        public AppTests()
        {
            _screen = TextWriter.Synchronized(_text);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            _cloud = SmartSensorCloud.CloudServer.Start(_url.TrimEnd('/'));
            Environment.SetEnvironmentVariable("SMARTSENSOR_API_URL", _url);
            Environment.SetEnvironmentVariable("SMARTSENSOR_APP_DATA", Directory.CreateTempSubdirectory("app-tests-").FullName);
            Environment.SetEnvironmentVariable("SMARTSENSOR_USER", "anna@example.com");
            ((ConnectivityImplementation)CrossConnectivity.Current).SetConnected(true);
        }

        [Fact]
        public void A_user_starts_the_app_signs_in_joins_an_organization_sees_the_assets_uses_the_menu_and_logs_out()
        {
            var app = new DRAVEVIO.SmartSensor.UI.Phone.App(null, false, new PhoneModule { Output = _screen });
            app.SendStart();
            _navigation = DependencyManager.Resolve<NavigationManager>();
            _popups = DependencyManager.Resolve<PopupManager>();

            Answer("End user license agreement", "Accept");
            Answer("Language", "1");
            Answer("Jurisdiction", "No");
            Page<ITutorialPage>().Commands["Done"].Execute(null);
            Page<ILoginPage>().Commands["Login"].Execute(null);
            Shown("Synchronisation finished");
            Page<IAssetListPage>();

            _navigation.ShowNavigationMenu();
            _navigation.NavigationMenu.Commands["GoJoinOrganization"].Execute(null);
            var join = (JoinOrganizationViewModel)Page<IJoinOrganizationPage>();
            join.OrganizationName = "Acme";
            join.Commands["Done"].Execute(null);
            Answer("Beware", "1");
            Answer("Organization not found", "1");
            Answer("Create organization success", "1");
            var session = DependencyManager.Resolve<ISessionStore>();
            Until(() => session.AuthSession?.OrganizationName == "Acme");
            Shown("Synchronisation finished");
            var list = (AssetListViewModel)Page<IAssetListPage>();
            Assert.DoesNotContain(list.Assets, a => a.AssetName == "Pump 7");

            PostAsset(session.AuthSession.OrganizationID.Value, "Pump 7");
            list.Commands["Sync"].Execute(null);
            Shown("Synchronisation finished");
            Until(() => list.Assets.Any(a => a.AssetName == "Pump 7"));

            foreach (var (command, page) in new[] { ("GoSettings", typeof(ISettingsPage)), ("GoAbout", typeof(IAboutPage)), ("GoHelp", typeof(IHelpPage)) })
            {
                _navigation.ShowNavigationMenu();
                _navigation.NavigationMenu.Commands[command].Execute(null);
                Until(() => _navigation.CurrentPage == page);
                _navigation.RequestBack();
                Page<IAssetListPage>();
            }

            _navigation.ShowNavigationMenu();
            _navigation.NavigationMenu.Commands["Logout"].Execute(null);
            Answer("Logout", "Yes");
            Page<ILoginPage>();
            Assert.Null(session.AuthSession);
            app.OnDestroy();
        }

        public void Dispose()
        {
            _cloud.StopAsync().GetAwaiter().GetResult();
        }

        private DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels.IPageViewModel Page<TPage>()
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

        private void Shown(string text)
        {
            Until(() => Screen().IndexOf(text, _seen, StringComparison.Ordinal) >= 0);
            _seen = Screen().IndexOf(text, _seen, StringComparison.Ordinal) + text.Length;
        }

        private void PostAsset(int organizationId, string name)
        {
            using (var client = new HttpClient())
            {
                var login = client.PostAsync(_url + "Auth/BearerOAuth2", new StringContent("{\"grant_type\":\"client_credentials\"}", Encoding.UTF8, "application/json")).Result;
                var token = Newtonsoft.Json.Linq.JObject.Parse(login.Content.ReadAsStringAsync().Result)["access_token"].ToString();
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                var body = $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":{organizationId},\"assetName\":\"{name}\",\"assetTypeID\":2,\"createdOn\":\"{DateTime.UtcNow:O}\"}}";
                client.PostAsync(_url + "api/v3/assets", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            }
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
                Assert.True(DateTime.UtcNow < end, "Timed out; the screen:" + Environment.NewLine + Screen());
                Thread.Sleep(50);
            }
        }
    }
}
