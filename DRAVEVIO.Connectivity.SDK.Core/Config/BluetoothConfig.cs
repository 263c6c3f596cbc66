/*
 * Declares the per-communication-type factory that hands out the scanner, connector and
 * transporter. ConnectionManager and DeviceConnectionBase reach it through GetConfig.
 */
using System;

using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Core.Config
{
    internal abstract class CommunicationConfig : SingletonClass<CommunicationConfig>
    {
        public abstract CommunicationType Type { get; }

        public abstract IScanner ResolveScanner();

        public abstract IConnector ResolveConnector();

        /// <summary>
        /// Receives the connection itself, which DeviceConnectionBase passes from its constructor.
        /// </summary>
        public abstract ITransporter ResolveTransporter(IDeviceConnection connection);
    }
}
