using System;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using Newtonsoft.Json.Linq;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network
{
    /// <summary>
    /// The app side of the network layer: the API address of the chosen hosting location and the messages of api errors.
    /// </summary>
    public class NetworkHandler : INetworkHandler
    {
        private readonly ILocalization _localization;

        public NetworkHandler(ILocalization localization)
        {
            _localization = localization;
        }

        public string ApiUrl => Configuration.ApiUrl;

        /// <summary>
        /// The server's response body takes priority: its JSON "message" field, else the raw body.
        /// Only when there is no body is localized text chosen by error code.
        /// </summary>
        public string GetErrorMessage(Exception exception, ApiErrorCode errorCode)
        {
            var serverMessage = (exception as ApiException)?.Content;
            if (!string.IsNullOrEmpty(serverMessage))
            {
                try
                {
                    return JObject.Parse(serverMessage).Value<string>("message") ?? serverMessage;
                }
                catch (Exception)
                {
                    return serverMessage;
                }
            }

            var key = errorCode == ApiErrorCode.NetworkUnavailable ? "Error_NoInternet" : "Error_Common";
            // Without a localization service or a translated string, the key itself is returned.
            return _localization?.GetString(key) ?? key;
        }
    }
}
