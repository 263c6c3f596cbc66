using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using Refit;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi
{
    /// <summary>
    /// Reaches the web service of a device through Refit clients.
    /// </summary>
    internal class RestApiTransporter : ITransporter
    {
        private readonly RefitSettings _settings;

        public RestApiTransporter(IDeviceConnection deviceConnection)
        {
            DeviceConnection = deviceConnection;
            _settings = new RefitSettings(new NewtonsoftContentSerializer())
            {
                AuthorizationHeaderValueGetter = (request, cancellationToken) => new ValueTask<string>(AuthToken)
            };
        }

        public IDeviceConnection DeviceConnection { get; }

        /// <summary>
        /// Gets or sets the token given by the device at login, sent as bearer token.
        /// </summary>
        public string AuthToken { get; set; }

        public TService ResolveService<TService>()
        {
            // Builds a new client on every call, using the base address current at that moment.
            return RestService.For<TService>(RestApiSettings.BaseAddress, _settings);
        }
    }
}
