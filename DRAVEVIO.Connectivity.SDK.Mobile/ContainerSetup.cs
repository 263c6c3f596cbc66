/*
 * Builds the plugin mappings when constructed and registers the mobile Bluetooth types in the
 * dependency container.
 */
using DRAVEVIO.Connectivity.SDK.Core;

using Autofac;
using Plugin.BLE.Abstractions;

namespace DRAVEVIO.Connectivity.SDK.Mobile
{
    internal abstract class MobileSdkSetup : SdkSetup
    {
        public MobileSdkSetup()
        {
            // Mapping must be ready before any Bluetooth wrapper is used, since every
            // PluginMapper.Map call reads the mapper created here.
            PluginMapper.Initialize();
        }

        protected override void RegisterDependencies(ContainerBuilder cb)
        {
            // Registered as a singleton, so the adapter's handler dictionary is shared by every
            // resolve, including each read of BleManager.Adapter.
            RegisterSingleton<Core.CommunicationTypes.Bluetooth.Contracts.IBleAdapter, Bluetooth.BleAdapter>();

            Register<Core.CommunicationTypes.Bluetooth.Contracts.IBleDevice, Bluetooth.BleDevice>();
        }
           
    }
}
