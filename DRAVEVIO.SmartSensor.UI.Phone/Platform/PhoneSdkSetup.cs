using Autofac;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.WiFi.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Mobile;

namespace DRAVEVIO.SmartSensor.UI.Phone.Platform
{
    /// <summary>
    /// Sets the SDK up for this machine (what AndroidSdkSetup does on the phone).
    /// </summary>
    internal class PhoneSdkSetup : MobileSdkSetup
    {
        internal override IPlatformServices ResolvePlatformServices()
        {
            return new PlatformServices();
        }

        protected override void RegisterDependencies(ContainerBuilder cb)
        {
            base.RegisterDependencies(cb);
            Register<IWiFiAdapter, WiFiAdapter>();
        }
    }
}
