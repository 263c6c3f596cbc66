using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Autofac;
using Autofac.Core.NonPublicProperty;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Localization;
using DRAVEVIO.SmartSensor.Logic.Log;
using DRAVEVIO.SmartSensor.Logic.Network;
using DRAVEVIO.SmartSensor.Logic.Sync;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xunit;
using DataModels = DRAVEVIO.SmartSensor.Common.DataModels;
using Manager = DRAVEVIO.SmartSensor.Common.Network.NetworkManager.NetworkManager;

namespace DRAVEVIO.Connectivity.SDK.Tests.Logic
{
    /// <summary>
    /// The app logic (026) with its real collaborators: the cloud replacement, a temporary database, the machine stand-ins.
    /// </summary>
    [Collection("Cloud")]
    public class LogicTests : IClassFixture<LogicTests.App>
    {
        private readonly App _app;

        public LogicTests(App app)
        {
            _app = app;
            ((ConnectivityImplementation)CrossConnectivity.Current).SetConnected(true);
        }

        [Fact]
        public async Task LoginStoresSession()
        {
            _app.Resolve<ISessionStore>().ClearSession();

            await _app.LoginAsync();

            var stored = _app.Storage.GetData<LoginResponse>("AuthSession");
            Assert.False(string.IsNullOrEmpty(stored?.AuthToken));
            Assert.True(stored.Expiration > DateTime.UtcNow);
            Assert.Equal(App.User, _app.Resolve<ISessionStore>().EmailAddress);
        }

        [Fact]
        public async Task VerifySessionRenewsExpiredSession()
        {
            await _app.LoginAsync();
            var sessions = _app.Resolve<ISessionStore>();
            var session = sessions.AuthSession;
            session.Expiration = DateTime.UtcNow.AddMinutes(-1);
            sessions.AuthSession = session;
            var callback = new SessionCallback();

            await _app.Resolve<VerifySessionUseCase>().ExecuteAsync(null, callback);

            Assert.True(callback.Available);
            Assert.NotEqual(session.AuthToken, sessions.AuthSession.AuthToken);
            Assert.True(sessions.AuthSession.Expiration > DateTime.UtcNow);
        }

        [Fact]
        public async Task LoginWithoutSignInFailsWithNotSupported()
        {
            Environment.SetEnvironmentVariable("SMARTSENSOR_USER", null);
            var callback = new LoginCallback();
            try
            {
                await _app.Resolve<LoginUseCase>().ExecuteAsync(callback);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SMARTSENSOR_USER", App.User);
            }

            Assert.IsType<NotSupportedException>(await callback.Result.Task);
        }

        [Fact]
        public async Task ConfigDataIsFetchedAndStored()
        {
            await _app.LoginAsync();
            var callback = new ConfigCallback();

            await _app.Resolve<GetConfigDataUseCase>().ExecuteAsync(null, callback);

            Assert.Null(await callback.Result.Task);
            Assert.NotNull(_app.Storage.GetData<DateTime?>("ConfigurationDate"));
            Assert.NotNull(await _app.Resolve<UserProfileRepository>().GetUserProfileAsync());
        }

        [Fact]
        public async Task AssetAddedOfflineIsPushedWhenNetworkIsBack()
        {
            await _app.LoginAsync();
            var network = (ConnectivityImplementation)CrossConnectivity.Current;
            var sync = new SyncCallback(p => p.Type == DataModels.EntityType.Asset && p.Method != ChangeMethod.Get);
            _app.Resolve<ISyncEngine>().SetSyncEngineCallback(sync);
            _app.Resolve<IConnectivityManager>().SetNetworkAvailableListener(async () => await _app.Resolve<ISyncEngine>().StartAsync());
            var organizationId = _app.Resolve<ISessionStore>().AuthSession.OrganizationID.Value;
            var plant = new PlantResponse { UniqueID = Guid.NewGuid().ToString(), PlantName = "Plant " + Guid.NewGuid(), OrganizationID = organizationId };
            var asset = new AssetExtendedResponse { UniqueID = Guid.NewGuid().ToString(), AssetName = "Pump 7", OrganizationID = organizationId, PlantUniqueID = plant.UniqueID };

            // offline: the plant through its use case, the asset as AddAssetUseCase stores and commissions it
            network.SetConnected(false);
            await _app.Resolve<AddPlantUseCase>().ExecuteAsync(plant);
            await _app.Resolve<AssetRepository>().PutAsync(asset);
            await _app.InvokeAsync(AssetApi.CommissionAsset(asset, plant.UniqueID));
            network.SetConnected(true);

            Assert.Equal(JobStatus.Success, await sync.Result.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            var plants = await _app.InvokeAsync(PlantApi.GetPlantList(organizationId));
            var assets = await _app.InvokeAsync(AssetApi.GetAssets(organizationId));
            var pushed = plants.Single(p => p.UniqueID == plant.UniqueID);
            Assert.Contains(assets, p => p.UniqueID == asset.UniqueID && p.AssetName == "Pump 7" && p.PlantID == pushed.PlantID);
        }

        [Fact]
        public async Task CrashLogSyncPostsAppLog()
        {
            await _app.LoginAsync();
            var logger = _app.Resolve<IAppLogger>();
            var sync = new SyncCallback(p => p.Parameter is DataModels.Requests.AppLogRequestBase);
            _app.Resolve<ISyncEngine>().SetSyncEngineCallback(sync);

            logger.Log("Unhandled: boom", Microsoft.Extensions.Logging.LogLevel.Critical);
            _app.Resolve<ISyncEngine>().CreateCrashLog();
            await _app.Resolve<ISyncEngine>().StartAsync();

            Assert.Equal(JobStatus.Success, await sync.Result.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            using (var zip = new ZipArchive(new MemoryStream(await logger.GetZippedLogFileContentAsync())))
            using (var reader = new StreamReader(zip.Entries.Single().Open()))
                Assert.Contains("Unhandled: boom", reader.ReadToEnd());
        }

        [Fact]
        public async Task CachedMeasurementsStayWhenTheUploadFails()
        {
            await _app.LoginAsync();
            var repository = _app.Resolve<MeasurementDataRepository>();
            var asset = new AssetExtendedResponse { AssetID = 3, UniqueID = Guid.NewGuid().ToString(), AssetName = "Fan 3" };
            var trendId = Guid.NewGuid().ToString();
            // measurements taken offline before, kept until they are uploaded
            await repository.PutAsync(new DataModels.Requests.MeasurementData
            {
                UniqueID = Guid.NewGuid().ToString(), AssetID = asset.AssetID, AssetUniqueID = asset.UniqueID, MeasurementTakenOn = DateTime.UtcNow.AddHours(-1),
                TrendData = new List<DataModels.Requests.MeasurementTrendData>
                {
                    new DataModels.Requests.MeasurementTrendData { UniqueID = trendId, MeasurementCreatedOn = DateTime.UtcNow.AddHours(-1), TrendValues = new List<DataModels.Requests.MeasurementDataField>() }
                }
            });
            // the cloud no longer accepts the session (signed out elsewhere), so it turns the next upload down
            var sessions = _app.Resolve<ISessionStore>();
            var session = sessions.AuthSession;
            session.AuthToken = "signed-out";
            sessions.AuthSession = session;
            var callback = new PostCallback();

            await _app.Resolve<PostMeasurementsUseCase>().ExecuteAsync(new PostMeasurementsUseCase.Parameter
            {
                Asset = asset,
                MeasurementData = new DataModels.Requests.MeasurementData { UniqueID = Guid.NewGuid().ToString(), AssetID = asset.AssetID, AssetUniqueID = asset.UniqueID, MeasurementTakenOn = DateTime.UtcNow }
            }, callback);

            Assert.False(await callback.Uploaded.Task);
            var cached = await repository.FindAsync(p => p.AssetUniqueID == asset.UniqueID);
            Assert.NotNull(cached);
            Assert.Contains(cached.TrendData, p => p.UniqueID == trendId);
        }

        [Fact]
        public async Task PlantAddedOfflineIsKeptWhenItsSyncCannotReachTheCloud()
        {
            await _app.LoginAsync();
            var network = (ConnectivityImplementation)CrossConnectivity.Current;
            var organizationId = _app.Resolve<ISessionStore>().AuthSession.OrganizationID.Value;
            var plant = new PlantResponse { UniqueID = Guid.NewGuid().ToString(), PlantName = "Plant " + Guid.NewGuid(), OrganizationID = organizationId };

            network.SetConnected(false);
            await _app.Resolve<AddPlantUseCase>().ExecuteAsync(plant);
            var task = _app.Resolve<IEnumerable<ISyncTask>>().Single(p => p.Id == ChangeLogTaskId.AddPlant);
            await task.ExecuteAsync(new ChangeLog { Method = ChangeMethod.Add, Type = DataModels.EntityType.Plant, EntityId = plant.UniqueID }, null);

            Assert.NotNull(await _app.Resolve<PlantRepository>().FindAsync(p => p.UniqueID == plant.UniqueID));
            network.SetConnected(true);
        }

        [Fact]
        public async Task RawDataStoredWhileItsSyncUploadsIsKeptForTheNextSync()
        {
            await _app.LoginAsync();
            var asset = new AssetExtendedResponse { AssetID = 5, UniqueID = Guid.NewGuid().ToString(), AssetName = "Pump 5" };
            await _app.Resolve<AssetRepository>().PutAsync(asset);
            var rawData = _app.Resolve<RawDataRequestRepository>();
            DataModels.Requests.TimeBasedKPIRequest Request() => new DataModels.Requests.TimeBasedKPIRequest
            {
                AssetID = asset.AssetID, AssetUniqueID = asset.UniqueID,
                Values = new List<DataModels.Requests.TimeBasedKPIValueRequest> { new DataModels.Requests.TimeBasedKPIValueRequest { Key = "RawData", CreatedOn = DateTime.UtcNow, Value = "AQID" } }
            };
            await rawData.PutAsync(Request());
            var task = _app.Resolve<IEnumerable<ISyncTask>>().Single(p => p.Id == ChangeLogTaskId.AddRawData);

            // the next raw data is stored offline while the upload of the first one runs
            await task.ExecuteAsync(new ChangeLog { Method = ChangeMethod.Add, Type = DataModels.EntityType.RawData, EntityId = asset.UniqueID },
                new UploadCallback(() => rawData.PutAsync(Request()).GetAwaiter().GetResult()));

            Assert.Single(await rawData.FindAllAsync(p => p.AssetUniqueID == asset.UniqueID));
        }

        public class App : IDisposable, ILocalStorage, IDeviceParameters, ISqlitePlatformProvider
        {
            public const string User = "tester@example.com";
            private readonly WebApplication _cloud;
            private readonly IContainer _container;
            private readonly string _folder = Path.Combine(Path.GetTempPath(), "logic-tests-" + Guid.NewGuid().ToString("N"));
            private readonly Dictionary<string, string> _data = new Dictionary<string, string>();

            public App()
            {
                Directory.CreateDirectory(_folder);
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
                listener.Stop();
                _cloud = SmartSensorCloud.CloudServer.Start(url);
                Environment.SetEnvironmentVariable("SMARTSENSOR_API_URL", url);
                Environment.SetEnvironmentVariable("SMARTSENSOR_APP_DATA", _folder);
                Environment.SetEnvironmentVariable("SMARTSENSOR_USER", User);

                // the registrations of LogicDependencyModule's common part (the module itself does not build yet), plus this machine's platform
                var builder = new ContainerBuilder();
                var logic = typeof(SyncEngine).Assembly;
                builder.RegisterAssemblyTypes(logic).Where(p => typeof(IUseCaseBase).IsAssignableFrom(p)).AutoWireNonPublicProperties().AsSelf();
                builder.RegisterAssemblyTypes(logic).Where(p => typeof(ISyncTask).IsAssignableFrom(p)).As<ISyncTask>();
                builder.RegisterAssemblyTypes(typeof(SqlRepositoryBase).Assembly).Where(p => typeof(SqlRepositoryBase).IsAssignableFrom(p)).AsSelf();
                builder.RegisterType<ApiInvoker>().As<IApiInvoker>().SingleInstance();
                builder.RegisterType<LocalizationManager>().As<ILocalization>().SingleInstance();
                builder.RegisterType<Logger>().As<IAppLogger>().SingleInstance();
                builder.RegisterType<SessionStore>().As<ISessionStore>().SingleInstance();
                builder.RegisterType<SyncEngine>().As<ISyncEngine>().SingleInstance();
                builder.RegisterType<ConnectivityManager>().As<IConnectivityManager>().SingleInstance();
                builder.RegisterType<NetworkHandler>().As<INetworkHandler>().SingleInstance();
                builder.RegisterType<NetworkPlatformFeatures>().As<DataModels.Contracts.IPlatformFeatures>().SingleInstance();
                builder.RegisterType<AuthenticationService>().As<IAuthenticationService>().SingleInstance();
                builder.RegisterType<MemoryStorage<AssetExtendedResponse>>().SingleInstance();
                builder.RegisterInstance(this).As<ILocalStorage>().As<IDeviceParameters>().As<ISqlitePlatformProvider>();
                _container = builder.Build();
                DependencyManager.Initialize(_container);

                // what AppLogic.InitializeDependencies does
                Manager.Initialize(new Manager.ConfigurationSet
                {
                    NetworkHandler = Resolve<INetworkHandler>(),
                    SessionStore = Resolve<ISessionStore>(),
                    Connectivity = Resolve<IConnectivityManager>(),
                    Logger = Resolve<IAppLogger>() as INetworkLogger,
                    PlatformFeatures = Resolve<DataModels.Contracts.IPlatformFeatures>()
                });
                DatabaseHelper.InitializeAsync().GetAwaiter().GetResult();
            }

            public ILocalStorage Storage => this;

            public T Resolve<T>() => _container.Resolve<T>();

            public async Task LoginAsync()
            {
                if (Resolve<ISessionStore>().AuthSession != null) return;
                var callback = new LoginCallback();
                await Resolve<RegisterDeviceUseCase>().ExecuteAsync(callback);
                Assert.Null(await callback.Registered.Task);
                await Resolve<LoginUseCase>().ExecuteAsync(callback);
                Assert.Null(await callback.Result.Task);
                // the first sync, as the asset list starts it after sign-in
                await Resolve<ISyncEngine>().StartAsync();
            }

            public async Task<T> InvokeAsync<T>(IApiCall<T> apiCall)
            {
                T result = default;
                ApiError failure = null;
                await Resolve<IApiInvoker>().InvokeAsync(apiCall.OnSuccess(response => result = response).OnFailure(error => failure = error));
                Assert.True(failure == null, $"{failure?.ErrorCode} {failure?.Message}");
                return result;
            }

            public T GetData<T>(string key)
            {
                lock (_data)
                    return _data.TryGetValue(key, out var json) ? JsonConvert.DeserializeObject<T>(json) : default;
            }

            public void PutData<T>(string key, T data)
            {
                lock (_data)
                    _data[key] = JsonConvert.SerializeObject(data);
            }

            public string GetDatabasePath() => Path.Combine(_folder, "app.db");
            public string GetAppVersion() => "1.0";
            public string GetAppVersionCode() => "1";
            public string GetOsVersion() => Environment.OSVersion.VersionString;
            public string GetUid() => "test-device";
            public string GetManufacturer() => "Test";
            public string GetModel() => "Desktop";
            public string GetOsType() => "Linux";
            public string GetAppStoreName() => "none";

            public void Dispose()
            {
                _cloud.StopAsync().GetAwaiter().GetResult();
            }
        }

        private class LoginCallback : RegisterDeviceUseCase.ICallback, LoginUseCase.ICallback
        {
            public TaskCompletionSource<ApiError> Registered { get; } = new TaskCompletionSource<ApiError>();
            public TaskCompletionSource<object> Result { get; } = new TaskCompletionSource<object>();
            public void OnRegisterSuccess() => Registered.TrySetResult(null);
            public void OnRegisterFail(ApiError error) => Registered.TrySetResult(error);
            public void OnLoginSuccess() => Result.TrySetResult(null);
            public void OnLoginFail(object error) => Result.TrySetResult(error);
        }

        private class SessionCallback : VerifySessionUseCase.ICallback
        {
            public bool Available { get; private set; }
            public void OnSessionAvailable() => Available = true;
            public void OnSessionVerificationFail(ApiError error) { }
        }

        private class ConfigCallback : GetConfigDataUseCase.ICallback
        {
            public TaskCompletionSource<ApiError> Result { get; } = new TaskCompletionSource<ApiError>();
            public void OnGetConfigSuccess() => Result.TrySetResult(null);
            public void OnGetConfigFail(ApiError error) => Result.TrySetResult(error);
        }

        private class PostCallback : PostMeasurementsUseCase.ICallback
        {
            public TaskCompletionSource<bool> Uploaded { get; } = new TaskCompletionSource<bool>();
            public void OnPostMeasurementsSuccess() => Uploaded.TrySetResult(true);
            public void OnPostMeasurementsFail(string message) => Uploaded.TrySetResult(false);
        }

        private class UploadCallback : ISyncJobCallback
        {
            private readonly Action _onUpload;
            public UploadCallback(Action onUpload) => _onUpload = onUpload;
            public void OnSyncJobStart(ChangeLog changeLog, string message) => _onUpload();
            public void OnSyncJobSuccess(ChangeLog changeLog, string message) { }
            public void OnSyncJobFail(ChangeLog changeLog, string message, ApiError error) => throw new Xunit.Sdk.XunitException(message);
            public void OnSyncJobDone(ChangeLog changeLog) { }
            public void OnSyncJobStop(ChangeLog changeLog, string message, ApiError error) => throw new Xunit.Sdk.XunitException(message);
        }

        private class SyncCallback : ISyncEngineCallback
        {
            private readonly Func<ChangeLog, bool> _filter;
            public SyncCallback(Func<ChangeLog, bool> filter) => _filter = filter;
            public TaskCompletionSource<JobStatus> Result { get; } = new TaskCompletionSource<JobStatus>();
            public void OnSyncProcessStart() { }
            public void OnSyncProcessFinish() { }

            public void OnSyncJobEvent(ChangeLog changeLog, string message, JobStatus status)
            {
                if (_filter(changeLog) && (status == JobStatus.Success || status == JobStatus.Fail))
                    Result.TrySetResult(status);
            }
        }
    }
}
