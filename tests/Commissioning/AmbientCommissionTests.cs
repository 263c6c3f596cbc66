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
    /// An ambient sensor commissioned to a new asset from the add asset scan, and the values it advertises loaded on the dashboard.
    /// </summary>
    [Collection("AppTests")]
    public class AmbientCommissionTests : SensorScreenHost
    {
        [Fact]
        public void AddAsset_AmbientSensorWithoutNameplateIsCommissionedFromTheAssetInfoAndItsValuesReachTheCloud()
        {
            // Eddystone prefix, ambient sensor UID, 1 byte, MAC, humidity, temperature
            var sensor = new SimulatedDevice(Guid.NewGuid(), "Ambient").Advertise(AdvertisementRecordType.ServiceData, Hex.ToBytes("AAFE2000 1000800000805F9B0131 00 A1B2C3D4F1 70 66"));
            BleSimulation.Add(sensor);
            // The finally block takes the sensor out of range even if a step fails, so later tests
            // don't see it.
            try
            {
                PostPlant("Riverside", 1);
                // Registered as sensor type 4, the type the cloud must accept for this identifier.
                RegisterSensor("A1-A1B2C3D4F1", 4, "0");
                PairFromAddAssetScan("A1-A1B2C3D4F1");
                CompleteAssetInfo("Pump room", "AMB-0001");
                Answer("Asset added", "Done", 60);
                var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
                var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Pump room");
                // The cloud stores the sensor on the asset along with asset type 7.
                Assert.Equal(("A1-A1B2C3D4F1", 7), ((string)asset["sensor"]["sensorIdentifier"], (int)asset["assetType"]["assetTypeID"]));

                Until(() => dashboard.MenuItems != null);
                dashboard.Commands["LoadMeasurement"].Execute(null);
                var path = $"Measurement/Value?assetID={dashboard.Asset.AssetID}&measurementTypes=AmbientTemperature,AmbientHumidity&from=2000-01-01&to=2100-01-01";
                // Both measurement types need at least one value before they can be read.
                Until(() => Cloud(path).Count == 2 && Cloud(path).All(t => t["measurements"].Any()), 60);
                // InvariantCulture parses "23.2" the same on any machine culture.
                var values = Cloud(path).ToDictionary(t => (string)t["measurementTypeCode"], t => double.Parse((string)t["measurements"][0]["measurementValue"], System.Globalization.CultureInfo.InvariantCulture));
                // The values are compared at one decimal.
                Assert.Equal((23.2, 48.7), (Math.Round(values["AmbientTemperature"], 1), Math.Round(values["AmbientHumidity"], 1)));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }
    }
}
