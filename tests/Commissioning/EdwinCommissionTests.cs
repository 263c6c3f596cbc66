using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Commissioning
{
    /// <summary>
    /// An Edwin sensor commissioned from the scan screen to the asset type of the configuration profile the user picks (gearing),
    /// through its info, mounting and nameplate pages, and its values loaded on the dashboard.
    /// </summary>
    [Collection("AppTests")]
    public class EdwinCommissionTests : SensorScreenHost
    {
        /// <summary>
        /// Sensor type 3 at firmware 3.2.8, matching the registration and the trend block's
        /// firmware.
        /// </summary>
        public EdwinCommissionTests() : base("--FirmwareFolder", Firmware("3_3.2.8.bin"))
        {
        }

        [Fact]
        public void AddAsset_EdwinPickedForGearing_IsCommissionedWithItsNameplateAndLoadsItsValues()
        {
            var sensor = SensorJobs.EdwinJobTests.Edwin(20310002);
            // The trend block is the value of a characteristic added to the first service, with
            // index 41 and a fixed timestamp.
            sensor.Services[0].AddCharacteristic(Guid.Parse("00001525-1212-efde-1523-785feabcd123"), true, false, false, Trend(1_767_225_600, 41));
            try
            {
                PostPlant("Riverside", 1);
                RegisterSensor("20310002", 3, "0");
                PairFromAddAssetScan("20310002");
                // The picked profile decides the asset type. It is checked as Gearing on the info
                // page and as type 10 in the cloud.
                Answer("Configuration profile", "Gearing");
                Assert.Equal(AssetTypeId.Gearing, CompleteAssetInfo("Kiln gear 2", "GR-0002").AssetType);
                CompleteMounting("FootMount", "Right", "Landscape");
                var nameplate = Page<ISetNameplatePage, SetNameplateViewModel>();
                Until(() => nameplate.NameplateList != null);
                Assert.Equal(new[] { "Gearing_PartNumber", "Gearing_NominalSpeed" }, nameplate.NameplateList.Select(p => p.PropertyType));
                (nameplate.NameplateList[0].PrimaryValue, nameplate.NameplateList[1].PrimaryValue) = ("KG-400", "750");
                nameplate.Commands["Done"].Execute(null);
                nameplate.Commands["Done"].Execute(null);
                Answer("Optional nameplate values", "2"); // the mounting is set on its page
                Answer("Asset added", "Done", 60);
                var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
                var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Kiln gear 2");
                var properties = asset["assetProperties"].ToDictionary(p => (string)p["assetPropertyType"], p => (string)p["assetPropertyValue"]);
                Assert.Equal((10, "20310002", "KG-400", "750", "FootMount"), ((int)asset["assetType"]["assetTypeID"], (string)asset["sensor"]["sensorIdentifier"],
                    properties["Gearing_PartNumber"], properties["Gearing_NominalSpeed"], properties["AssetMountingType"]));

                Until(() => dashboard.MenuItems != null);
                dashboard.Commands["LoadMeasurement"].Execute(null);
                // Loading is followed by a message popup, answered OK before the values are
                // checked.
                Answer("Message", "OK", 60);
                var health = (IEnumerable<DashboardDataField>)dashboard.DashboardCards.Single(c => c.Type == DashboardCardType.HealthParameter).DataSource;
                Until(() => health.ToList().Any(f => f.Name == "Acceleration RMS" && f.Value as string == "2"));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>A 32-byte trend block of firmware 3.2.8 (acceleration RMS 2, velocity RMS 2.5, temperature 31 °C).</summary>
        private static byte[] Trend(uint timestamp, uint index)
        {
            // Block size: 4+4+2+2+2+4+2+2+2+8 = 32 bytes. BinaryWriter always writes little
            // endian.
            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            writer.Write(timestamp);
            writer.Write(index);
            writer.Write((short)4096);
            writer.Write((ushort)1500);
            writer.Write((ushort)2500);
            writer.Write(new byte[] { 3, 4, 5, 87 });
            writer.Write((short)768);
            writer.Write((short)-128);
            writer.Write(new byte[] { 31, 0x40 });
            writer.Write(new byte[8]);
            return stream.ToArray();
        }
    }
}
