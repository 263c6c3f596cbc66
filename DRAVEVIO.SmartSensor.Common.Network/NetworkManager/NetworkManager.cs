using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Mapping;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.NetworkManager
{
    /// <summary>
    /// Holds what the network layer gets from the app and builds the HTTP clients of the Api classes.
    /// </summary>
    public static class NetworkManager
    {
        public class ConfigurationSet
        {
            public INetworkHandler NetworkHandler { get; set; }
            public ISessionStore SessionStore { get; set; }
            public IConnectivityManager Connectivity { get; set; }
            public INetworkLogger Logger { get; set; }
            public IPlatformFeatures PlatformFeatures { get; set; }
        }

        public static INetworkHandler NetworkHandler { get; private set; }
        public static ISessionStore SessionStore { get; private set; }
        public static IConnectivityManager Connectivity { get; private set; }
        public static INetworkLogger Logger { get; private set; }
        public static IPlatformFeatures PlatformFeatures { get; private set; }

        /// <summary>
        /// Must run before any Api class or mapping is used. Each call replaces all the static
        /// services.
        /// </summary>
        public static void Initialize(ConfigurationSet configurationSet)
        {
            NetworkHandler = configurationSet.NetworkHandler;
            SessionStore = configurationSet.SessionStore;
            Connectivity = configurationSet.Connectivity;
            Logger = configurationSet.Logger;
            PlatformFeatures = configurationSet.PlatformFeatures;
            DtoMapper.Initialize();
        }

        internal static TApi CreateApi<TApi>(string apiUrl)
        {
            // Each Api gets its own HttpClient and handler chain.
            var client = new HttpClient(new SessionTokenHandler())
            {
                BaseAddress = new Uri(apiUrl)
            };
            // Refit asks for the token only for methods that declare an Authorization header.
            // Without a session it sends an empty value.
            var settings = new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer(),
                AuthorizationHeaderValueGetter = (request, token) => new ValueTask<string>(SessionStore?.AuthSession?.AuthToken ?? string.Empty)
            };
            return RestService.For<TApi>(client, settings);
        }

        /// <summary>
        /// Sends the session's token with every call: the /api/vN interfaces (IAssetApi) declare no Authorization header.
        /// </summary>
        private class SessionTokenHandler : DelegatingHandler
        {
            public SessionTokenHandler() : base(new HttpClientHandler())
            {
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var token = SessionStore?.AuthSession?.AuthToken;
                // A header Refit has already set is kept. Without a token, no header is added.
                if (request.Headers.Authorization == null && !string.IsNullOrEmpty(token))
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                return base.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>
        /// Files the app fetches from fixed addresses (EULA, blob storage) are served by the cloud at {ApiUrl}/Files/{path}.
        /// </summary>
        internal static string GetFileAddress(string address)
        {
            // Only the path of the address is kept, and its host and query are dropped. A path
            // /docs/a.pdf with an ApiUrl ending in "/" gives the ApiUrl without that slash plus
            // "/Files/docs/a.pdf". A relative address throws.
            return NetworkHandler.ApiUrl.TrimEnd('/') + "/Files" + new Uri(address).AbsolutePath;
        }
    }
}
