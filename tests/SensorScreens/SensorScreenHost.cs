using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using System.Threading;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone;
using DRAVEVIO.SmartSensor.UI.Phone.Navigation;
using Microsoft.AspNetCore.Builder;
using Plugin.Connectivity;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using SkiaSharp;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorScreens
{
    /// <summary>
    /// The app started against the cloud replacement and signed in up to the asset list; screens are then driven as the user does.
    /// </summary>
    public abstract class SensorScreenHost : IDisposable
    {
        private readonly StringWriter _text = new StringWriter();
        private readonly TextWriter _screen;
        private readonly WebApplication _cloud;
        /// <summary>
        /// Offset in the screen text up to which output was already matched, so a title printed
        /// earlier is not matched a second time.
        /// </summary>
        private int _seen;

        protected SensorScreenHost(params string[] cloudArgs)
        {
            // The app writes from its own threads through this synchronized wrapper, which locks
            // on itself. Screen takes the same lock to read.
            _screen = TextWriter.Synchronized(_text);
            // Port 0 asks the system for a free port, which is released so the cloud can bind the
            // same one.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            _cloud = SmartSensorCloud.CloudServer.Start(Url.TrimEnd('/'), cloudArgs);
            // The app reads these when it starts, so they must be set before Start. A new app data
            // folder per host makes every test a first run.
            Environment.SetEnvironmentVariable("SMARTSENSOR_API_URL", Url);
            Environment.SetEnvironmentVariable("SMARTSENSOR_APP_DATA", Directory.CreateTempSubdirectory("screens16-").FullName);
            Environment.SetEnvironmentVariable("SMARTSENSOR_USER", "carl@example.com");
            ((ConnectivityImplementation)CrossConnectivity.Current).SetConnected(true);
        }

        protected string Url { get; }

        protected DRAVEVIO.SmartSensor.UI.Phone.App App { get; private set; }

        protected NavigationManager Navigation { get; private set; }

        protected PopupManager Popups { get; private set; }

        /// <summary>On the picture list page: a picture picked from the gallery (a PNG in the folder the Media stand-in reads) set as default, and Done.</summary>
        protected void PickDefaultPicture()
        {
            var folder = Directory.CreateTempSubdirectory("pictures-").FullName;
            using (var bitmap = new SKBitmap(320, 240))
            using (var file = File.Create(Path.Combine(folder, "asset.png")))
            {
                bitmap.Erase(SKColors.SteelBlue);
                bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            }
            Environment.SetEnvironmentVariable("SMARTSENSOR_PICTURES", folder);
            var pictures = Page<IPictureListPage, PictureListViewModel>();
            pictures.Commands["OpenGallery"].Execute(null);
            Page<IPictureDetailPage, PictureDetailViewModel>().Commands["SetDefaultImage"].Execute(null);
            // Done is pressed only after the page is back on the list with the picked picture held
            // as the unsaved default.
            Until(() => Navigation.CurrentPage == typeof(IPictureListPage) && pictures.CurrentDefaultPicture.UnsavedFullSizePictureContent != null);
            Environment.SetEnvironmentVariable("SMARTSENSOR_PICTURES", null);
            pictures.Commands["Done"].Execute(null);
        }

        /// <summary>Starts the app as the phone's activity does.</summary>
        protected void Start()
        {
            // The app's output goes to the screen text that Answer, Shown and timeout messages
            // read.
            App = new DRAVEVIO.SmartSensor.UI.Phone.App(null, false, new PhoneModule { Output = _screen });
            App.SendStart();
            Navigation = DependencyManager.Resolve<NavigationManager>();
            Popups = DependencyManager.Resolve<PopupManager>();
        }

        /// <summary>Starts the app and answers the first-run popups and pages (the tutorial with the units chosen) until the asset list of an organization shows.</summary>
        protected void StartToAssetList(MeasurementUnitStandard? units = null)
        {
            Start();
            Answer("End user license agreement", "Accept");
            Answer("Language", "1");
            Answer("Jurisdiction", "No");
            var session = DependencyManager.Resolve<ISessionStore>();
            var done = new HashSet<Type>();
            Until(() =>
            {
                var page = Navigation.CurrentPage;
                // Any popup other than the three answered above gets choice 1.
                if (Popups.OpenPopups.Any())
                    Popups.Answer("1");
                else if ((page == typeof(ITutorialPage) || page == typeof(ILoginPage)) && done.Add(page))
                {
                    // Tutorial and login are each acted on only once, since the page can stay
                    // current while the command takes effect. Units are chosen before Done.
                    if (page == typeof(ITutorialPage) && units != null)
                        Navigation.CurrentViewModel.Commands["SelectUnitStandart"].Execute(units.Value);
                    Navigation.CurrentViewModel.Commands[page == typeof(ITutorialPage) ? "Done" : "Login"].Execute(null);
                }
                // All three must hold at once: the list is shown, no popup is open, and the
                // session holds an organization.
                return page == typeof(IAssetListPage) && !Popups.OpenPopups.Any() && session.AuthSession?.OrganizationID != null;
            });
            // Output up to here belongs to startup, which later answers must not match.
            _seen = Screen().Length;
        }

        protected void Menu(string command)
        {
            Navigation.ShowNavigationMenu();
            Navigation.NavigationMenu.Commands[command].Execute(null);
        }

        /// <summary>Starts the app to the add asset scan and pairs the sensor that shows there with the name given (dashes aside).</summary>
        protected void PairFromAddAssetScan(string sensorName)
        {
            StartToAssetList();
            Menu("AddAsset");
            var scan = Page<ISensorScanPage, SensorScanViewModel>();
            // Dashes are ignored on both names.
            Func<string, bool> named = name => name.Replace("-", "") == sensorName.Replace("-", "");
            Until(() => scan.NearbyDevices.Any(d => named(d.Name)));
            scan.Commands["Pair"].Execute(scan.NearbyDevices.First(d => named(d.Name)));
        }

        /// <summary>Fills the new asset's info page as the user does (name, serial number, an asset group, the plant) and goes on with Done.</summary>
        protected SetAssetInfoViewModel CompleteAssetInfo(string assetName, string serialNumber, string plant = "Riverside")
        {
            var info = Page<ISetAssetInfoPage, SetAssetInfoViewModel>();
            // Waits until both lists are loaded. The first group labelled "Group ..." is the one
            // picked.
            Until(() => info.AssetGroupList?.Any(g => g.Label?.StartsWith("Group ") == true) == true && info.PlantList?.Any(p => p.Label == plant) == true);
            (info.AssetName, info.SerialNumber) = (assetName, serialNumber);
            info.SelectedAssetGroup = info.AssetGroupList.First(g => g.Label?.StartsWith("Group ") == true);
            info.Commands["SelectPlant"].Execute(info.PlantList.First(p => p.Label == plant));
            info.Commands["Done"].Execute(null);
            return info;
        }

        /// <summary>Sets the mounting page's three values page by page, as the user does, and goes on with Done.</summary>
        protected void CompleteMounting(string mountingType, string terminalBoxPosition, string orientation)
        {
            var mounting = Page<ISetAssetMountingPage, SetAssetMountingViewModel>();
            Until(() => mounting.MountingImage != null);
            // Select gives each value its index as the page, so (type, box, orientation) go to
            // pages 0, 1 and 2.
            foreach (var (page, value) in new[] { mountingType, terminalBoxPosition, orientation }.Select((value, page) => (page, value)))
            {
                mounting.Commands["ChangePage"].Execute(page);
                mounting.Commands["SetMountingValue"].Execute(value);
            }
            mounting.Commands["Done"].Execute(null);
        }

        protected TViewModel Page<TPage, TViewModel>() where TViewModel : class, IPageViewModel
        {
            // If the view model is of another type, the cast throws an InvalidCastException after
            // the wait.
            Until(() => Navigation.CurrentPage == typeof(TPage));
            return (TViewModel)Navigation.CurrentViewModel;
        }

        protected void Answer(string title, string choice, int seconds = 30)
        {
            // Both must hold: an open popup and the title printed after _seen. _seen moves to the
            // end before answering, so the next call waits for a new print. The test fails if
            // Popups.Answer returns false.
            Until(() => Popups.OpenPopups.Any() && Screen().IndexOf($"== {title}", _seen, StringComparison.Ordinal) >= 0, seconds);
            _seen = Screen().Length;
            Assert.True(Popups.Answer(choice));
        }

        protected void Shown(string text)
        {
            Until(() => Screen().IndexOf(text, _seen, StringComparison.Ordinal) >= 0);
            // Unlike Answer, this moves only past the found text, so output printed after it can
            // still be matched.
            _seen = Screen().IndexOf(text, _seen, StringComparison.Ordinal) + text.Length;
        }

        /// <summary>
        /// Keeps the last 25 log lines mentioning exceptions, errors, asset groups or firmware. The
        /// first letter is left off "xception" and "rror" so either case matches.
        /// </summary>
        private static string Log() => string.Join(Environment.NewLine, ((DRAVEVIO.SmartSensor.Logic.Log.Logger)DependencyManager.Resolve<IAppLogger>())
            .GetLogsInMemory().Split(Environment.NewLine).Where(l => l.Contains("xception") || l.Contains("rror") || l.Contains("AssetGroup") || l.Contains("Firmware")).TakeLast(25));

        protected string Screen()
        {
            lock (_screen)
                return _text.ToString();
        }

        protected void Until(Func<bool> condition, int seconds = 30)
        {
            // Polls every 50 ms. The deadline is checked only after a failed read, and the failure
            // message carries both the screen and the log.
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!Holds(condition))
            {
                if (DateTime.UtcNow > end)
                    Assert.Fail("Timed out; the screen:" + Environment.NewLine + Screen() + Environment.NewLine + Log());
                Thread.Sleep(50);
            }
        }

        /// <summary>The condition read once; a page's list the app changed while it was read is read again.</summary>
        private static bool Holds(Func<bool> condition)
        {
            // An InvalidOperationException, such as from enumerating a list the app changed
            // meanwhile, counts as "not yet". Other exceptions propagate.
            try { return condition(); }
            catch (InvalidOperationException) { return false; }
        }

        /// <summary>A folder of firmware files the cloud serves (named sensorTypeID_version.ext).</summary>
        protected static string Firmware(string name, byte[] content = null)
        {
            var folder = Directory.CreateTempSubdirectory("screens16-fw-").FullName;
            // Content defaults to 16 zero bytes.
            File.WriteAllBytes(Path.Combine(folder, name), content ?? new byte[16]);
            return folder;
        }

        /// <summary>Posts an asset to the cloud as another user of the organization would.</summary>
        protected void PostAsset(string name, int organizationId, int? assetGroupId = null)
        {
            using (var client = Client())
            {
                // assetGroupID is sent as JSON null when none is given. createdOn uses the
                // round-trip "O" format.
                var body = $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":{organizationId},\"assetName\":\"{name}\",\"assetTypeID\":1,\"assetGroupID\":{(assetGroupId?.ToString() ?? "null")},\"createdOn\":\"{DateTime.UtcNow:O}\"}}";
                client.PostAsync(Url + "api/v3/assets", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            }
        }

        protected void PostPlant(string name, int organizationId)
        {
            using (var client = Client())
                client.PostAsync(Url + "Plant", new StringContent($"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"plantName\":\"{name}\",\"organizationID\":{organizationId}}}", Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        }

        /// <summary>Registers a sensor in the cloud (as the factory does) with its passkey.</summary>
        protected void RegisterSensor(string sensorId, int sensorTypeId, string passkey)
        {
            using (var client = Client())
                client.PostAsync(Url + $"Sensor/{sensorId}/PassKey?sensorTypeID={sensorTypeId}", new StringContent($"{{\"value\":\"{passkey}\"}}", Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        }

        protected JArray Cloud(string path)
        {
            using (var client = Client())
                return JArray.Parse(client.GetStringAsync(Url + path).Result);
        }

        /// <summary>A client of the cloud signed in as the app (client credentials) or as a user of the cloud.</summary>
        protected HttpClient Client(string user = null)
        {
            var client = new HttpClient();
            // Without a user, the client-credentials grant is used. With one, a password grant
            // carrying only the username is sent.
            var grant = user == null ? "{\"grant_type\":\"client_credentials\"}" : $"{{\"grant_type\":\"password\",\"username\":\"{user}\"}}";
            var login = client.PostAsync(Url + "Auth/BearerOAuth2", new StringContent(grant, Encoding.UTF8, "application/json")).Result;
            var token = JObject.Parse(login.Content.ReadAsStringAsync().Result)["access_token"].ToString();
            // Every request from this client carries the token as a Bearer header.
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            return client;
        }

        public void Dispose()
        {
            // App is null if the test never started it. Stopping the cloud is waited for, so it
            // has stopped before Dispose returns.
            App?.OnDestroy();
            _cloud.StopAsync().GetAwaiter().GetResult();
        }
    }
}
