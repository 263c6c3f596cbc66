using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.SmartSensor.UI.Phone.Platform;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: Xunit.TestCollectionOrderer("DRAVEVIO.Connectivity.SDK.Tests.Sdk.AppTestsLastOrderer", "DRAVEVIO.Connectivity.SDK.Tests")]

namespace DRAVEVIO.Connectivity.SDK.Tests.Sdk
{
    /// <summary>
    /// Starts the SDK once per test run (as the phone's start does) and finds simulated devices through its scanner.
    /// </summary>
    internal static class SdkTestHost
    {
        /// <summary>
        /// Lazy runs StartSdk once per process. With the default thread-safety mode, a concurrent
        /// first call waits for the same start.
        /// </summary>
        private static readonly Lazy<bool> _init = new Lazy<bool>(() =>
        {
            DRAVEVIO.SmartSensor.UI.Phone.App.StartSdk();
            return true;
        });

        /// <summary>
        /// Reading Value is what triggers the start. The discard only drops the result.
        /// </summary>
        public static void EnsureInitialized() => _ = _init.Value;

        public static async Task<Device> DiscoverAsync(DeviceType deviceType, Guid deviceId)
        {
            EnsureInitialized();
            // The listener is added before discovery starts, so an early advertisement is not
            // missed.
            var listener = new DiscoveryListener(deviceId);
            var scanner = ConnectivityCoreSdk.ScannerManager;
            scanner.AddDiscoveryListener(listener);
            try
            {
                // Not awaited, because the device arrives through the listener and the wait below
                // is bounded.
                _ = scanner.StartDiscoveryAsync(deviceType);
                var found = await Task.WhenAny(listener.Found.Task, Task.Delay(TimeSpan.FromSeconds(20)));
                // After 20 seconds without the device this returns null. If a scan error faulted
                // Found, Result rethrows it wrapped in an AggregateException.
                return found == listener.Found.Task ? listener.Found.Task.Result : null;
            }
            finally
            {
                // Runs on every path, so a timed-out or failed search leaves no listener or
                // running discovery for the next test.
                scanner.RemoveDiscoveryListener(listener);
                await scanner.StopDiscoveryAsync(deviceType);
            }
        }

        /// <summary>
        /// A SmartSensor as it advertises itself, with its service (0x5301), write (0x5302) and notify (0x5303) characteristics.
        /// </summary>
        public static SimulatedDevice SmartSensor(Guid id, string name)
        {
            var device = new SimulatedDevice(id, name)
                .Advertise(AdvertisementRecordType.UuidsComplete128Bit, Hex.ToBytes("00005301000000414c50574953450000"));
            device.AddService(Guid.Parse("00005301-0000-0041-4c50-574953450000"))
                .AddCharacteristic(Guid.Parse("00005302-0000-0041-4c50-574953450000"), false, true, false)
                .AddCharacteristic(Guid.Parse("00005303-0000-0041-4c50-574953450000"), false, false, true);
            // Registered so scanners can find it. Callers remove it again when done.
            BleSimulation.Add(device);
            return device;
        }

        private class DiscoveryListener : IDiscoveryListener
        {
            private readonly Guid _deviceId;

            public DiscoveryListener(Guid deviceId) => _deviceId = deviceId;

            /// <summary>
            /// Continuations run asynchronously, so the test does not resume inside the scanner's
            /// callback.
            /// </summary>
            public TaskCompletionSource<Device> Found { get; } = new TaskCompletionSource<Device>(TaskCreationOptions.RunContinuationsAsynchronously);

            public void OnDeviceEntersRange(Device device) => OnDeviceUpdate(device);

            public void OnDeviceUpdate(Device device)
            {
                // Other devices are ignored, and TrySetResult keeps the first match when the same
                // device is reported again.
                if (device.Id == _deviceId) Found.TrySetResult(device);
            }

            public void OnDeviceExitsRange(Device device)
            {
            }

            /// <summary>
            /// A scan error fails the waiting search at once instead of letting it time out.
            /// </summary>
            public void OnError(ScanError error) => Found.TrySetException(new Exception($"Scan error {error.ErrorType}: {error.Detail}"));
        }
    }

    /// <summary>
    /// Collections that hand DependencyManager a container of their own run first, the SDK's next and the started App's last:
    /// what an App leaves running (the asset list's sensor scan and picture loads) then meets the app's container and no later scan.
    /// </summary>
    public class AppTestsLastOrderer : Xunit.ITestCollectionOrderer
    {
        /// <summary>
        /// The names are matched by substring, and "AppTests" is checked first, so such a
        /// collection goes last even if its name also has "Sdk". OrderBy is stable, so ties keep
        /// xUnit's order.
        /// </summary>
        public IEnumerable<Xunit.Abstractions.ITestCollection> OrderTestCollections(IEnumerable<Xunit.Abstractions.ITestCollection> testCollections) =>
            testCollections.OrderBy(c => c.DisplayName.Contains("AppTests") ? 2 : c.DisplayName.Contains("Sdk") ? 1 : 0);
    }
}
