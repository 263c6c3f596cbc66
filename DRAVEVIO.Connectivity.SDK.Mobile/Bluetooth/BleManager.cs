/*
 * Reports from the plugin's shared instance whether Bluetooth LE exists and is on. It resolves the
 * adapter from the SDK's Autofac container, where it is registered as a singleton.
 */
using Autofac;
using DRAVEVIO.Connectivity.SDK.Core;
using Plugin.BLE.Abstractions;

using P = Plugin.BLE.CrossBluetoothLE;
using BleInterfaces = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using BleArgs = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;

namespace DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth
{
    internal class BleManager : BleInterfaces.IBleManager
    {
        public bool IsAvailable => P.Current.IsAvailable;

        public bool IsOn => P.Current.IsOn;

        public BleInterfaces.IBleAdapter Adapter => ConnectivityCoreSdk.Container.Resolve<BleInterfaces.IBleAdapter>();
    }
}
