using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Commissioning
{
    /// <summary>
    /// A SMART HMI commissioned to a new asset from the add asset scan, and the diagnostics it advertises loaded on the dashboard.
    /// </summary>
    [Collection("AppTests")]
    public class SmartHMICommissionTests : SensorScreenHost
    {
        /// <summary>
        /// The sensor never connects. Everything the app learns comes from the two advertised
        /// records.
        /// </summary>
        [Fact]
        public void AddAsset_SmartHmiIsCommissionedFromTheAssetInfoAndItsDiagnosticsReachTheCloud()
        {
            // identification record: protocol HART (1) / type pressure (2), model TTx200 (2); measurement record: four values without unit, diagnostics, NAMUR 2
            var measurement = new byte[] { 0xBD, 0x06 }.Concat(new[] { 2.5f, 21.75f, 0f, -1f }.SelectMany(v => BitConverter.GetBytes(v).Concat(new byte[] { 253 })))
                .Concat(new byte[] { 1, 0, 0, 0, 2, 0, 0 }).ToArray();
            // The name carries HMI0051, the identifier that is registered and then picked in the
            // scan.
            var sensor = new SimulatedDevice(Guid.NewGuid(), "DRAVEVIO-HMI0051")
                .Advertise(AdvertisementRecordType.ManufacturerSpecificData, Hex.ToBytes("BD06 04 21 02"))
                .Advertise(AdvertisementRecordType.ManufacturerSpecificData, measurement);
            // The sensor must be advertising before the scan starts. It is removed in finally.
            BleSimulation.Add(sensor);
            try
            {
                PostPlant("Riverside", 1);
                RegisterSensor("HMI0051", 12, "0");
                PairFromAddAssetScan("HMI0051");
                CompleteAssetInfo("Tank pressure", "TTX-0051");
                Answer("Asset added", "Done", 60);
                var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
                var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Tank pressure");
                // The cloud stores asset type 13, though the sensor was registered with 12. Both
                // values are pinned here.
                Assert.Equal(("HMI0051", 13), ((string)asset["sensor"]["sensorIdentifier"], (int)asset["assetType"]["assetTypeID"]));

                Until(() => dashboard.MenuItems != null);
                dashboard.Commands["LoadMeasurement"].Execute(null);
                // The wide date range takes in the measurement whatever the clock says.
                var path = $"Measurement/Value?assetID={dashboard.Asset.AssetID}&measurementTypes=NamurBits,ActiveDiagnostics&from=2000-01-01&to=2100-01-01";
                // Waits until both measurement types exist and each holds at least one value.
                Until(() => Cloud(path).Count == 2 && Cloud(path).All(t => t["measurements"].Any()), 60);
                var values = Cloud(path).ToDictionary(t => (string)t["measurementTypeCode"], t => (string)t["measurements"][0]["measurementValue"]);
                Assert.Equal(("2", "00000001000000000000000000000000"), (values["NamurBits"], values["ActiveDiagnostics"]));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }
    }
}
