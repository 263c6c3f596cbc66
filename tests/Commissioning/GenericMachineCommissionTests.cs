using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Commissioning
{
    /// <summary>
    /// A SmartSensor generic machine sensor commissioned to a new asset from the add asset scan, and its trend loaded on the dashboard.
    /// </summary>
    [Collection("AppTests")]
    public class GenericMachineCommissionTests : SensorScreenHost
    {
        /// <summary>
        /// Sensor type 8 at firmware 1.2.0, the version the simulation answers.
        /// </summary>
        public GenericMachineCommissionTests() : base("--FirmwareFolder", Firmware("8_1.2.0.bin"))
        {
        }

        /// <summary>A generic machine sensor (firmware 1.2.0): passkey 0, clock, firmware, an all-zero configuration and one trend (little endian, CRC at the end).</summary>
        private static SimulatedDevice Sensor(string name, int measured)
        {
            // Returns a copy of the data with its checksum appended.
            byte[] Crc(IEnumerable<byte> data) { var d = data.ToArray(); return d.Concat(BitConverter.GetBytes(SensorUtils.ComputeChecksum(d))).ToArray(); }
            // An all-zero configuration of 18 bytes, plus its checksum.
            var config = Crc(new byte[18]);
            // 4-byte time, four shorts and 4 zero bytes make 16 bytes, followed by the checksum.
            var trend = Crc(BitConverter.GetBytes(measured).Concat(new short[] { 100, 150, 200, 32391 }.SelectMany(BitConverter.GetBytes)).Concat(new byte[4]));
            // The trend is answered in two frames: the first 16 bytes, then only the checksum.
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), name)
                .Answer(Hex.ToBytes("62 00"), Hex.ToBytes("64 00"))
                .Answer(Hex.ToBytes("21 1A"), Hex.ToBytes("25 00 00"))
                .Answer(Hex.ToBytes("21 3A"), Hex.ToBytes("25 00 00"))
                .Answer(Hex.ToBytes("22 00 E0 08"), Hex.ToBytes("23 00 00 00").Concat(Encoding.ASCII.GetBytes("1.2.0")).Concat(new byte[11]).ToArray())
                .Answer(Hex.ToBytes("21 42"), Hex.ToBytes("25 00 00"))
                .Answer(Hex.ToBytes("21 29"), Hex.ToBytes("25 00 00 00"))
                .Answer(Hex.ToBytes("21 12"), Hex.ToBytes("25 00 01 00"))
                .Answer(Hex.ToBytes("22 00 40 08"), Hex.ToBytes("23 00 00 00").Concat(trend.Take(16)).ToArray(), Hex.ToBytes("23 00 00 00").Concat(trend.Skip(16)).ToArray());
            return SensorJobs.SmartSensorJobTests.AnswerConfiguration(sensor, config);
        }

        [Fact]
        public void AddAsset_GenericMachineIsCommissionedWithMountingAndNameplateAndItsTrendReachesTheCloud()
        {
            // An int, so BitConverter writes exactly 4 bytes at the start of the trend.
            var measured = (int)DateTimeOffset.UtcNow.AddMinutes(-10).ToUnixTimeSeconds();
            var sensor = Sensor("G7C0000028101", measured);
            try
            {
                PostPlant("Riverside", 1);
                // Registered with a dash but advertised without one. The cloud keeps the dashed
                // identifier asserted below.
                RegisterSensor("G7C000002-8101", 8, "0");
                PairFromAddAssetScan("G7C0000028101");
                CompleteAssetInfo("Fan 1", "FAN-0001");
                CompleteMounting("FlangeMount", "Left", "Portrait");
                var nameplate = Page<ISetNameplatePage, SetNameplateViewModel>();
                Until(() => nameplate.NameplateList != null);
                Assert.Equal(new[] { "Nameplate_Speed", "Nameplate_Power" }, nameplate.NameplateList.Select(p => p.PropertyType));
                nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_Speed").PrimaryValue = "1480";
                nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_Power").PrimaryValue = "15";
                nameplate.Commands["Done"].Execute(null);
                nameplate.Commands["Done"].Execute(null);
                Answer("Optional nameplate values", "2"); // the mounting is set on its page
                Answer("Asset added", "Done", 60);
                var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
                var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Fan 1");
                var properties = asset["assetProperties"].ToDictionary(p => (string)p["assetPropertyType"], p => (string)p["assetPropertyValue"]);
                Assert.Equal(("G7C000002-8101", 9, "1480", "FlangeMount"), ((string)asset["sensor"]["sensorIdentifier"], (int)asset["assetType"]["assetTypeID"], properties["Nameplate_Speed"], properties["AssetMountingType"]));

                Until(() => dashboard.MenuItems != null);
                dashboard.Commands["LoadMeasurement"].Execute(null);
                var path = $"Measurement/Value?assetID={dashboard.Asset.AssetID}&measurementTypes=SkinTemperature,GM_OverallVibration&from=2000-01-01&to=2100-01-01";
                Until(() => Cloud(path).Count == 2 && Cloud(path).All(t => t["measurements"].Any()), 60);
                var values = Cloud(path).ToDictionary(t => (string)t["measurementTypeCode"], t => double.Parse((string)t["measurements"][0]["measurementValue"], System.Globalization.CultureInfo.InvariantCulture));
                // Rounded to 1 and 2 places, since both values are derived and need not be exact
                // decimals.
                Assert.Equal((40.0, 7.66), (Math.Round(values["SkinTemperature"], 1), Math.Round(values["GM_OverallVibration"], 2)));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }
    }
}
