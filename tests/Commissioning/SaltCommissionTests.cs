using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Tests.SaltEdwin;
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
    /// A SALT Star lubricator commissioned from the scan screen to a moving part, through its info, mounting and nameplate
    /// (lubrication) pages, and its fill level loaded on the dashboard.
    /// </summary>
    [Collection("AppTests")]
    public class SaltCommissionTests : SensorScreenHost
    {
        /// <summary>
        /// The host gets a firmware folder holding this SALT file. Its version is the V1.07 the
        /// simulated Star reports for its firmware variable.
        /// </summary>
        public SaltCommissionTests() : base("--FirmwareFolder", Firmware("14_1.07.bin"))
        {
        }

        [Fact]
        public void AddAsset_SaltStar_IsCommissionedToAMovingPartWithItsLubricationNameplateAndLoadsItsFillLevel()
        {
            // The Star is removed in the finally block so later tests in the collection never see
            // it.
            var sensor = Star(0x71);
            try
            {
                PostPlant("Riverside", 1);
                RegisterSensor("SALTA1B2C3D4E571", 14, "0");
                PairFromAddAssetScan("SALTA1B2C3D4E571");
                // CompleteAssetInfo returns the info page, and a SALT sensor has to land on a
                // moving part.
                Assert.Equal(AssetTypeId.MovingPart, CompleteAssetInfo("Fan bearing lubricator", "LUB-0071").AssetType);
                CompleteMounting("FootMount", "Left", "Portrait");
                var nameplate = Page<ISetNameplatePage, SetNameplateViewModel>();
                Until(() => nameplate.NameplateList != null);
                // LC1000 is what the Star reports, so this proves the page filled the capacity
                // from the sensor read.
                Assert.Equal("LC1000", nameplate.NameplateList.First(p => p.PropertyType == "SALT_cartridgeCapacity").PrimaryValue);
                // Single, not First: each nameplate type must appear exactly once, or the test
                // fails here.
                foreach (var (type, value) in new[] { ("SALT_cartridgeCapacity", "LC250"), ("SALT_bearingType", "Ball"), ("SALT_bearingNominalSpeed", "1500"),
                    ("SALT_bearingOuterDiameter", "120"), ("SALT_bearingInnerDiameter", "60"), ("SALT_bearingWidth", "30"), ("SALT_bearingShaftOrientation", "Horizontal"),
                    ("SALT_greaseType", "Mineral"), ("SALT_operatingTimeOfBearingInHoursPerDay", "24"), ("SALT_workingDaysTable", "7 days") })
                    nameplate.NameplateList.Single(p => p.PropertyType == type).PrimaryValue = value;
                nameplate.Commands["Done"].Execute(null);
                nameplate.Commands["Done"].Execute(null);
                Answer("Optional nameplate values", "2");
                // Commissioning writes to the sensor and the cloud, so it gets up to 60 seconds.
                Answer("Asset added", "Done", 60);
                var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
                // This is checked only once the dashboard shows, so the capacity write must have
                // happened during commissioning.
                Assert.Contains("Helloperma03000003020208", sensor.Written.Select(w => Encoding.ASCII.GetString(w)));   // LC size: LC250
                var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Fan bearing lubricator");
                var properties = asset["assetProperties"].ToDictionary(p => (string)p["assetPropertyType"], p => (string)p["assetPropertyValue"]);
                // 14 is the type the sensor was registered with, and the terminal box position
                // carries the mounting's "Left".
                Assert.Equal((14, "SALTA1B2C3D4E571", "LC250", "7 days", "Left"), ((int)asset["assetType"]["assetTypeID"], (string)asset["sensor"]["sensorIdentifier"],
                    properties["SALT_cartridgeCapacity"], properties["SALT_workingDaysTable"], properties["TerminalBoxPosition"]));

                // The measurement command is used only after the dashboard has built its menu.
                Until(() => dashboard.MenuItems != null);
                dashboard.Commands["LoadMeasurement"].Execute(null);
                // Loading shows a message that has to be dismissed before the cards fill.
                Answer("Message", "OK", 60);
                var health = (IEnumerable<DashboardDataField>)dashboard.DashboardCards.Single(c => c.Type == DashboardCardType.HealthParameter).DataSource;
                // ToList copies the data source before it is searched. The test keeps polling
                // until the value appears.
                Until(() => health.ToList().Any(f => f.Name == "Fill level" && f.Value as string == "750"));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>
        /// A SALT Star (as the SALT SDK test builds it) that takes the app's PIN (04: PIN ok), acks what is set and answers each
        /// variable read: firmware V1.07, LC size LC1000, a 12-week schedule, exchange dates; other variables 0.
        /// </summary>
        private static SimulatedDevice Star(byte macEnd) => SaltTests.Salt(0x1, macEnd)
            .Answer(Encoding.ASCII.GetBytes("Helloperma0500000503"), SaltTests.Frame("FF", ""))
            .Answer(Encoding.ASCII.GetBytes("Helloperma05"), SaltTests.Frame("05", "04"))
            .Answer(Encoding.ASCII.GetBytes("Helloperma03"), SaltTests.Frame("FF", ""))
            .Answer(Encoding.ASCII.GetBytes("Helloperma0C"), SaltTests.Frame("FF", ""))
            .Respond((_, written) =>
            {
                // The Star's writes arrive as ASCII text.
                var text = Encoding.ASCII.GetString(written);
                // Only variable reads long enough to hold a variable id get an answer. Anything
                // else returns null.
                if (!text.StartsWith("Helloperma01") || text.Length < 22)
                    return null;
                // Characters 20 and 21 carry the variable id being read.
                var variable = text.Substring(20, 2);
                // Any variable not listed answers "00".
                var value = variable switch { "0A" => SaltTests.Hex("V1.07"), "02" => "03", "03" => "8C", "11" or "12" => SaltTests.Hex("01.01.2026"), _ => "00" };
                // The length is the value's byte count plus one, in hex. For variable "02" the
                // value "03" is one byte, so the answer is "02" + "02" + "03".
                return new[] { SaltTests.Frame("02", (value.Length / 2 + 1).ToString("X2") + variable + value) };
            });
    }
}
