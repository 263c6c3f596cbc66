using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.CoMo
{
    /// <summary>
    /// Puts simulated CoMo sensors in range, finds them with the SDK's scanner and runs commands over a real connection.
    /// </summary>
    internal static class CoMoSdk
    {
        /// <summary>Scans for the device types at once until every sensor was seen; returns each (name, device type, hardware type) seen.</summary>
        internal static async Task<HashSet<(string, DeviceType, string)>> ScanAsync(SimulatedDevice[] sensors, params DeviceType[] deviceTypes)
        {
            SdkTestHost.EnsureInitialized();
            var listener = new Listener();
            var scanner = ConnectivityCoreSdk.ScannerManager;
            foreach (var sensor in sensors) BleSimulation.Add(sensor);
            scanner.AddDiscoveryListener(listener);
            try
            {
                // This call is not awaited, so polling starts while discovery runs.
                _ = scanner.StartDiscoveryAsync(deviceTypes);
                // This waits at most 40 × 250 ms = 10 s for every sensor to be seen.
                for (var i = 0; i < 40 && sensors.Any(s => !listener.Seen.Any(d => d.Id == s.Id)); i++) await Task.Delay(250);
                await Task.Delay(1200); // one more advertising round: a second type matching a sensor would show up now
                // Only this call's sensors are kept, and the set merges repeated sightings of the
                // same name and type.
                return listener.Seen.Where(d => sensors.Any(s => s.Id == d.Id)).Select(d => (d.Name, d.DeviceType, d.HardwareType)).ToHashSet();
            }
            finally
            {
                // Cleanup runs even when the scan fails, so no sensor stays in range for the next
                // test.
                scanner.RemoveDiscoveryListener(listener);
                await scanner.StopDiscoveryAsync(deviceTypes);
                foreach (var sensor in sensors) BleSimulation.Remove(sensor);
            }
        }

        internal static async Task<T> RunAsync<T>(SimulatedDevice sensor, DeviceType deviceType, Func<IDeviceConnection, Task<T>> command)
        {
            BleSimulation.Add(sensor);
            var device = await SdkTestHost.DiscoverAsync(deviceType, sensor.Id);
            Assert.NotNull(device);
            try
            {
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
                return await command(connection);
            }
            finally
            {
                // The connection closes before the sensor leaves range, even when the command
                // throws.
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);
                BleSimulation.Remove(sensor);
            }
        }

        private class Listener : IDiscoveryListener
        {
            public List<Device> Seen { get; } = new List<Device>();

            public void OnDeviceEntersRange(Device device) => OnDeviceUpdate(device);

            public void OnDeviceUpdate(Device device)
            {
                // Entering range and updates both append, so a device is listed once per callback.
                lock (Seen) Seen.Add(device);
            }

            public void OnDeviceExitsRange(Device device)
            {
            }

            /// <summary>
            /// A scan error is thrown so that it fails the scan.
            /// </summary>
            public void OnError(ScanError error) => throw new Exception($"Scan error {error.ErrorType}");
        }
    }
}
