using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth;

namespace DRAVEVIO.SmartSensor.UI.Phone.Platform
{
    /// <summary>
    /// Platform functionality of this machine for the SDK; Bluetooth goes through the BLE plugin (here its stand-in).
    /// </summary>
    internal class PlatformServices : IPlatformServices
    {
        private const int MaxSupportedMtuSize = 512;
        private const string SdkAssemblyPattern = "DRAVEVIO.Connectivity.SDK*.dll";
        private static readonly Lazy<IBleManager> _bleManager = new Lazy<IBleManager>(() => new BleManager());

        public PlatformType Platform => PlatformType.Mobile;

        /// <summary>
        /// The loaded assemblies, after loading the SDK's sensor assemblies that lie beside this program.
        /// </summary>
        public Assembly[] GetAssemblies()
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name).ToList();
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, SdkAssemblyPattern))
            {
                var name = AssemblyName.GetAssemblyName(file);
                if (!loaded.Contains(name.Name)) Assembly.Load(name);
            }

            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public IBleManager ResolveBluetoothLE()
        {
            return _bleManager.Value;
        }

        public PermissionsState CheckBluetoothPermissions()
        {
            return PermissionsState.Ok;
        }

        public bool IsBluetoothOn()
        {
            return _bleManager.Value.IsOn;
        }

        public int? ResolveMtuSize(DeviceType deviceType)
        {
            var mtu = deviceType.GetConfig().RequestedMtuSize;
            if (!mtu.HasValue)
                return default(int?);

            return Math.Min(mtu.Value, MaxSupportedMtuSize);
        }

        public bool IsReadNotPermittedException(Exception exception)
        {
            return (exception as InvalidOperationException)?.Message?.Contains("does not support read") ?? false;
        }
    }
}
