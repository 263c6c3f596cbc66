using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Microsoft.AspNetCore.Builder;
using Xunit;
using Manager = DRAVEVIO.SmartSensor.Common.Network.NetworkManager.NetworkManager;

namespace DRAVEVIO.Connectivity.SDK.Tests.Network
{
    /// <summary>
    /// The app's cloud client (024's Api classes run by the ApiInvoker) against the cloud replacement.
    /// </summary>
    [Collection("Cloud")]
    public class CloudClientTests : IClassFixture<CloudClientTests.Cloud>
    {
        private readonly Cloud _cloud;
        /// <summary>
        /// xUnit builds the class anew for each test, so the error handler and change-log listener
        /// that one test adds to this invoker don't reach the others.
        /// </summary>
        private readonly ApiInvoker _invoker = new ApiInvoker();

        public CloudClientTests(Cloud cloud)
        {
            _cloud = cloud;
            // The fixture is shared by all tests of the class, and OfflineAddPlantIsQueuedForSync
            // turns it offline, so each test starts online again.
            _cloud.Online = true;
        }

        [Fact]
        public async Task SignInWithClientCredentialsGivesSession()
        {
            var session = await SignInAsync();

            Assert.False(string.IsNullOrEmpty(session.AuthToken));
            Assert.True(session.Expiration > DateTime.UtcNow);
        }

        [Fact]
        public async Task AddedPlantIsListed()
        {
            await SignInAsync(); // the app's sign-in, no user's: it posts to an organization it names
            var plant = new PlantResponse { UniqueID = Guid.NewGuid().ToString(), OrganizationID = 7, PlantName = "Plant A", City = "Gothenburg" };

            PlantResponse added = await InvokeAsync(PlantApi.AddPlant(plant));
            List<PlantResponse> plants = await InvokeAsync(PlantApi.GetPlantList(7));

            Assert.True(added.PlantID > 0);
            Assert.Contains(plants, p => p.PlantID == added.PlantID && p.UniqueID == plant.UniqueID && p.PlantName == "Plant A");
        }

        [Fact]
        public async Task PostedEventLogIsListed()
        {
            var session = await SignInAsync();
            var eventLog = new EventLogResponse { AssetID = 42, EventDescription = "Bearing noise", EventTypeID = EventLogType.Alarms, EventLogSubtypeID = 3 };

            EventLogResponse added = await InvokeAsync(EventLogApi.AddEvent(eventLog, "asset-42"));
            List<EventLogResponse> events = await InvokeAsync(EventLogApi.GetEventLogs(EventLogType.Alarms, session.OrganizationID));

            Assert.True(added.EventLogId > 0);
            Assert.Contains(events, p => p.AssetID == 42 && p.EventDescription == "Bearing noise");
        }

        [Fact]
        public async Task UnknownSensorFailsWithNotFoundAndServerMessage()
        {
            await SignInAsync();
            ApiError failure = null;

            await _invoker.InvokeAsync(SensorApi.GetSensor("no-such-sensor", SensorType.Unknown).OnFailure(error => failure = error));

            Assert.Equal(ApiErrorCode.NotFound, failure.ErrorCode);
            Assert.Equal("Sensor not found", failure.Message);
        }

        [Fact]
        public async Task RejectedTokenGoesToErrorHandlerAndEndsSession()
        {
            var session = await SignInAsync();
            // The returned session is the same object the store holds, so changing its token makes
            // the next call send "expired".
            session.AuthToken = "expired";
            var handler = new Handler();
            _invoker.AddApiErrorHandler(handler);
            ApiError handled = null, failed = null;

            // The handler returns true, which marks the error handled: OnFailureHandled gets that
            // same error, OnFailure is not called and the session store is cleared.
            await _invoker.InvokeAsync(PlantApi.GetPlantList(session.OrganizationID).OnFailure(e => failed = e).OnFailureHandled(e => handled = e));

            Assert.Equal(ApiErrorCode.Unauthorized, handler.Error.ErrorCode);
            Assert.Same(handler.Error, handled);
            Assert.Null(failed);
            Assert.Null(_cloud.Sessions.AuthSession);
        }

        [Fact]
        public async Task AssetCallsCarryTheSessionToken() // IAssetApi declares no Authorization header
        {
            var session = await SignInAsync();
            session.AuthToken = "expired";
            ApiError failed = null;

            await _invoker.InvokeAsync(AssetApi.GetAssets(session.OrganizationID).OnFailure(e => failed = e));

            // The "?." makes a call that unexpectedly succeeds fail the assertion instead of
            // throwing a NullReferenceException.
            Assert.Equal(ApiErrorCode.Unauthorized, failed?.ErrorCode);
        }

        [Fact]
        public async Task OfflineAddPlantIsQueuedForSync()
        {
            await SignInAsync();
            var listener = new Listener();
            _invoker.SetChangeLogListener(listener);
            // IsNetworkAvailable now reports false, so AddPlant is not sent; the invoker returns
            // the very plant passed in and reports one change log keyed by its UniqueID.
            _cloud.Online = false;
            var plant = new PlantResponse { UniqueID = Guid.NewGuid().ToString(), PlantName = "Offline plant" };

            PlantResponse result = await InvokeAsync(PlantApi.AddPlant(plant));

            Assert.Same(plant, result);
            Assert.Equal(plant.UniqueID, listener.ChangeLogs.Single().EntityId);
            Assert.Equal(EntityType.Plant, listener.ChangeLogs.Single().Type);
        }

        private async Task<LoginResponse> SignInAsync()
        {
            var request = new LoginClientCredentialsRequest { ClientId = "smartsensor-app", ClientSecret = "secret", Scope = "api", DeviceUid = "device-1" };
            // Later calls take their token from this store, the one Manager.Initialize was given.
            _cloud.Sessions.AuthSession = await InvokeAsync(AuthApi.Login(request));
            return _cloud.Sessions.AuthSession;
        }

        private async Task<T> InvokeAsync<T>(IApiCall<T> apiCall)
        {
            T result = default;
            ApiError failure = null;
            await _invoker.InvokeAsync(apiCall.OnSuccess(response => result = response).OnFailure(error => failure = error));
            // The message carries code, text and exception so a failed call says why; result stays
            // default when OnSuccess never runs.
            Assert.True(failure == null, $"{failure?.ErrorCode} {failure?.Message} {failure?.Exception}");
            return result;
        }

        public class Cloud : IDisposable, IConnectivityManager, ILocalization
        {
            private readonly WebApplication _server;

            public Cloud()
            {
                // Port 0 lets the operating system pick a free port; the listener is stopped so
                // the server can bind that port itself.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
                listener.Stop();
                _server = SmartSensorCloud.CloudServer.Start(url);
                // The URL goes into a process-wide variable and Manager.Initialize is static, so
                // tests sharing the "Cloud" collection run one at a time.
                Environment.SetEnvironmentVariable("SMARTSENSOR_API_URL", url);
                // This object serves as connectivity, so Online is what IsNetworkAvailable reports
                // to the network layer.
                Manager.Initialize(new Manager.ConfigurationSet { NetworkHandler = new NetworkHandler(this), SessionStore = Sessions, Connectivity = this });
            }

            public bool Online { get; set; } = true;

            public Sessions Sessions { get; } = new Sessions();

            public bool IsNetworkAvailable() => Online;

            public void SetNetworkAvailableListener(NetworkAvailableEventHandler callback) { }

            /// <summary>
            /// Returns the key itself, so texts are compared by key, not by a translation.
            /// </summary>
            public string GetString(string key) => key;

            public void ChangeLanguage(string languageCode) { }

            /// <summary>
            /// Blocks until the server has stopped, once all tests of the class are done.
            /// </summary>
            public void Dispose() => _server.StopAsync().GetAwaiter().GetResult();
        }

        public class Sessions : ISessionStore
        {
            public LoginResponse AuthSession { get; set; }
            public string OidcToken { get; set; }
            public string EmailAddress { get; set; }
            public string DeviceUid { get; set; }
            public string ClientId { get; set; }
            public void ClearSession() => AuthSession = null;
            public event SessionChangeEventHandler OnSessionChanged;
        }

        private class Handler : IApiErrorHandler
        {
            public ApiError Error { get; private set; }

            public bool OnApiCallFailure(ApiCall apiCall, ApiError apiError)
            {
                Error = apiError;
                return true;
            }
        }

        private class Listener : IChangeLogListener
        {
            public List<ChangeLog> ChangeLogs { get; } = new List<ChangeLog>();

            public void OnChangeLog(ChangeLog changeLog) => ChangeLogs.Add(changeLog);
        }
    }
}
