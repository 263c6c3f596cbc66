using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.WiFi;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi
{
    /// <summary>
    /// Devices which answer on their own web service once the phone joined their WiFi network.
    /// </summary>
    [RegisterCommunicationConfig("RestApiOverWiFi", typeof(RestApiConfig))]
    internal class RestApiConfig : CommunicationConfig
    {
        public override CommunicationType Type => CommunicationType.RestApiOverWiFi;

        /// <summary>
        /// Always throws; this communication type has no scanner to ask for.
        /// </summary>
        public override IScanner ResolveScanner() => throw new NotSupportedException("WiFi devices are not discovered by scanning");

        public override IConnector ResolveConnector() => new WiFiConnector();

        public override ITransporter ResolveTransporter(IDeviceConnection connection) => new RestApiTransporter(connection);
    }

    /// <summary>
    /// Settings of the web services of the devices.
    /// </summary>
    public static class RestApiSettings
    {
        /// <summary>
        /// Gets or sets the address of the web service of the device once its network is joined.
        /// </summary>
        public static string BaseAddress { get; set; }
    }
}
