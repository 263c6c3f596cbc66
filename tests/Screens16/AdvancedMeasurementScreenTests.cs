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

namespace DRAVEVIO.Connectivity.SDK.Tests.Screens16
{
    /// <summary>
    /// The advanced measurement of an asset: past the laser warning the page has the user pick a HandHeld in the scan, which gets the asset's nameplate.
    /// </summary>
    [Collection("AppTests")]
    public class AdvancedMeasurementScreenTests : SensorScreenHost
    {
        [Fact]
        public void AdvancedMeasurement_HandHeldPairedInTheScan_GetsTheAssetsNameplateBeforeTheMeasurement()
        {
            var handheld = HandHeldJobTests.HandHeld("SSHH1616").Answer(Ascii(":SV"), Ascii(":VV\r")).Answer(Ascii(":SC"), Ascii(":OK\r"));
            try
            {
                using (var client = Client())
                {
                    var body = $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"Fan 16\",\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"S7C000001-6016\",\"firmWareVersion\":\"2.7.1\"," +
                        $"\"assetProperties\":[{{\"assetPropertyType\":\"Nameplate_Speed\",\"assetPropertyValue\":\"1485\"}},{{\"assetPropertyType\":\"Nameplate_LineFrequency\",\"assetPropertyValue\":\"50\"}}],\"createdOn\":\"{DateTime.UtcNow:O}\"}}";
                    client.PostAsync(Url + "api/v3/assets", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
                }
                StartToAssetList();
                var assets = DependencyManager.Resolve<AssetRepository>();
                Until(() => assets.GetAllAsync().Result.Any(a => a.AssetName == "Fan 16"));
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
                Assert.StartsWith(":SC", written.Last(w => w.StartsWith(":S")));
            }
            finally
            {
                BleSimulation.Remove(handheld);
            }
        }

        private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);
    }
}
