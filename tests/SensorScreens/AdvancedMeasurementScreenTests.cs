using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Tests.SensorJobs;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Logic.ViewModels.AdvancedMeasurement;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorScreens
{
    /// <summary>
    /// The advanced measurement of an asset: past the laser warning the page has the user pick a HandHeld in the scan, which gets the asset's nameplate.
    /// </summary>
    [Collection("AppTests")]
    public class AdvancedMeasurementScreenTests : SensorScreenHost
    {
        [Fact]
        public void AdvancedMeasurement_HandHeldPairedInTheScan_GetsTheAssetsNameplateAndMeasuresUntilTheMeasurementsAreAdded()
        {
            var handheld = HandHeldJobTests.HandHeld("SSHH1616").Answer(Ascii(":SV"), Ascii(":VV\r")).Answer(Ascii(":SC"), Ascii(":OK\r"));
            // States the handheld reports through :GS, indexed by current.
            var states = new[] { 0x01, 0x0F, 0x10, 0x09, 0x12, 0x13, 0x0A, 0x08, 0x0E };
            handheld.Answer(Ascii(":PR\r"), Ascii(":PR\r")).Answer(Ascii(":GT\r"), Ascii($":GT03{OtherSensors.HandHeldTests.FloatHex(41.5f)}01\r")).Answer(Ascii(":GV024100\r"), Ascii(":VV03410000000050\r"));
            // Each variable 0x0C to 0x17, plus 0x54 and 0x55, answers per module with variable +
            // module / 4; for example 0x0C in module 2 gives 12.5.
            foreach (var variable in Enumerable.Range(0x0C, 12).Concat(new[] { 0x54, 0x55 }))
                for (var module = 0; module < 3; module++)
                    handheld.Answer(Ascii($":GV02{variable:X2}{module:X2}\r"), Ascii($":VV03{variable:X2}{module:X2}{OtherSensors.HandHeldTests.FloatHex(variable + module / 4f)}\r"));
            OtherSensors.HandHeldTests.Serve(handheld, 0, 0, OtherSensors.HandHeldTests.MeasurementInformation());
            OtherSensors.HandHeldTests.Serve(handheld, 1, 1, OtherSensors.HandHeldTests.Sine(1000, 25));
            OtherSensors.HandHeldTests.Serve(handheld, 2, 2, OtherSensors.HandHeldTests.Sine(1000, 37.5));
            OtherSensors.HandHeldTests.Serve(handheld, 5, 0, new byte[64 * 6 * 2]);
            // :NS moves current on, capped at the last index (8). The Where clause is always true
            // and exists only to run that assignment.
            var current = 0;
            handheld.Respond((c, data) => Encoding.ASCII.GetString(data) switch
            {
                ":NS\r" => new[] { Ascii(":NS\r") }.Where(_ => (current = Math.Min(current + 1, states.Length - 1)) >= 0).ToArray(),
                ":GS\r" => new[] { Ascii($":GS0304{states[states[current] == 0x09 || states[current] == 0x08 ? current++ : current]:X2}00\r") },
                _ => null
            });
            try
            {
                using (var client = Client())
                {
                    // Speed 1485 and line frequency 50 are the nameplate values the handheld must
                    // receive (checked below).
                    var body = $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"Fan 16\",\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"S7C000001-6016\",\"firmWareVersion\":\"2.7.1\"," +
                        $"\"assetProperties\":[{{\"assetPropertyType\":\"Nameplate_Speed\",\"assetPropertyValue\":\"1485\"}},{{\"assetPropertyType\":\"Nameplate_LineFrequency\",\"assetPropertyValue\":\"50\"}}],\"createdOn\":\"{DateTime.UtcNow:O}\"}}";
                    client.PostAsync(Url + "api/v3/assets", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
                }
                StartToAssetList();
                var assets = DependencyManager.Resolve<AssetRepository>();
                Until(() => assets.GetAllAsync().Result.Any(a => a.AssetName == "Fan 16"));
                // The test opens the laser warning page directly with the asset rather than going
                // through the dashboard.
                Navigation.GoPageAsync<ILaserWarningPage>(new LaserWarningParameters { Asset = assets.GetAllAsync().Result.First(a => a.AssetName == "Fan 16") }).Wait();
                Page<ILaserWarningPage, LaserWarningViewModel>().Commands["Acknowledge"].Execute(null);
                var measurement = Page<IAdvancedMeasurementPage, AdvancedMeasurementViewModel>();
                measurement.Commands["Continue"].Execute(null);

                var scan = Page<ISensorScanPage, SensorScanViewModel>();
                Until(() => scan.NearbyDevices.Any(d => d.Name == "SSHH1616"));
                scan.Commands["Pair"].Execute(scan.NearbyDevices.First(d => d.Name == "SSHH1616"));
                Until(() => Navigation.CurrentPage == typeof(IAdvancedMeasurementPage));

                var written = handheld.Written.Select(w => Encoding.ASCII.GetString(w)).ToList();
                Assert.Contains($":SV033000{HandHeldJobTests.Hex(50f)}\r", written);
                Assert.Contains($":SV033100{HandHeldJobTests.Hex(1485f)}\r", written);
                // The handheld also receives other commands after the nameplate, so only the :S
                // writes are looked at for the last one, the clock.
                Assert.StartsWith(":SC", written.Last(w => w.StartsWith(":S")));
                // The states that wait for the user's Continue. 0x09 and 0x08 are left out because
                // the handheld passes them on its own.
                foreach (var step in new[] { 0x0F, 0x10, 0x12, 0x13, 0x0A })
                {
                    Until(() => measurement.State == (DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants.ShowOffState)step, 60);
                    measurement.Commands["Continue"].Execute(null);
                }
                Shown("== Message ==" + Environment.NewLine + "Measurements added"); // a message that hides itself, no error
                Until(() => Navigation.CurrentPage == typeof(IAssetListPage));
            }
            finally
            {
                BleSimulation.Remove(handheld);
            }
        }

        private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);
    }
}
