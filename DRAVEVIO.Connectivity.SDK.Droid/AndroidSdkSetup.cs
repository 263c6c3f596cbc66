/*
 * Sets up the SDK on Android. It keeps the Activity it was given and hands it to PlatformServices
 * whenever platform services are resolved. After the base mobile registrations, it registers the
 * Android WiFiAdapter as the IWiFiAdapter implementation.
 */
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.WiFi.Contracts;
using DRAVEVIO.Connectivity.SDK.Droid.Native;
using Android.App;
using Autofac;
using DRAVEVIO.Connectivity.SDK.Mobile;
using DRAVEVIO.Connectivity.SDK.Droid.WiFi;

namespace DRAVEVIO.Connectivity.SDK.Droid
{
    internal class AndroidSdkSetup : MobileSdkSetup
    {
        private readonly Activity _activity;

        public AndroidSdkSetup(Activity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// A new PlatformServices instance is built on every call, each wrapping the same Activity.
        /// </summary>
        internal override IPlatformServices ResolvePlatformServices()
        {
            return new PlatformServices(_activity);
        }

        protected override void RegisterDependencies(ContainerBuilder cb)
        {
            base.RegisterDependencies(cb);

            Register<IWiFiAdapter, WiFiAdapter>();
        }
    }
}
