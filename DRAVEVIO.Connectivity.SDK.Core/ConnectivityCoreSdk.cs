using Autofac;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Core 
{
    ///<summary>
    /// Core implementation of ConnectivityCore SDK   
    ///</summary>
    public class ConnectivityCoreSdk
    {
        /// <summary>
        /// Stays null until Init has run; reading Container before then throws
        /// SdkMustBeInitializedException.
        /// </summary>
        private static IContainer _container;
        private static ISDKLogger _logger;

        /// <summary>
        /// Initialization of ConnectivityCore Sdk.
        /// To be called when application starts.
        /// </summary>
        /// <param name="sdkSetup"></param>
        public static void Init(SdkSetup sdkSetup)
        {
            _container = sdkSetup.CreateContainer();
            // Init always resets the logger to the internal Logger, so a bridge passed to
            // SetLogger before Init is replaced and must be set again afterwards.
            _logger = new Logger();
        }

        /// <summary>
        /// Sets external logger that can be used to as a bridge to log all the messages occurred in SDK.
        /// SDK doesn't use any logger besides the internal logger, so this is the only way of logging anything at all.
        /// </summary>
        public static void SetLogger(ISDKLogger logger)
        {
            // A null argument is ignored and the current logger is kept.
            if (logger != null)
                _logger = logger;
        }

        /// <summary>
        /// Manages Devices discovered in the vicinity of user/application.
        /// To be used for fetching connected devices and listening for connections/disconnections of any device.
        /// </summary>
        public static IDeviceManager DeviceManager => Container.Resolve<IDeviceManager>();

        /// <summary>
        /// Manages Connections with device.
        /// </summary>
        public static IConnectionManager ConnectionManager => Container.Resolve<IConnectionManager>();

        /// <summary>
        /// Manages Scanners of the application.
        /// Used to search for virtual devices for testing purposes.
        /// </summary>
        public static IScannerManager ScannerManager => Container.Resolve<IScannerManager>();

        /// <summary>
        /// DeviceManager, ConnectionManager and ScannerManager all resolve through here, so each of
        /// them throws until Init has run.
        /// </summary>
        internal static IContainer Container
        {
            get
            {
                if (_container == null)
                    throw new SdkMustBeInitializedException();

                return _container;
            }
        }

        internal static ISDKLogger Logger => _logger;

        internal static IPlatformServices PlatformServices => _container.Resolve<IPlatformServices>();
    }
}
