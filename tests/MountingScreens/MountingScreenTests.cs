using System.Linq;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.MountingScreens
{
    /// <summary>
    /// The mounting values a commissioned asset's dashboard shows.
    /// </summary>
    [Collection("AppTests")]
    public class MountingScreenTests : SensorScreenHost
    {
        public MountingScreenTests() : base("--FirmwareFolder", Firmware("1_2.7.1.bin"))
        {
        }

        [Fact]
        public void A_motor_commissioned_with_its_optional_parameters_shows_its_mounting_on_the_dashboard()
        {
            var sensor = ScanAndCommissionTests.CommissionableSensor("S7C0000316001").Answer(Hex.ToBytes("21 2A"), Hex.ToBytes("22 00"));
            try
            {
                PostPlant("Riverside", 1);
                RegisterSensor("S7C000031-6001", 1, "0");
                PairFromAddAssetScan("S7C0000316001");
                CompleteAssetInfo("Motor 31", "3GZF500730-131");
                CompleteMounting("FootMount", "Top", "Landscape");
                var nameplate = Page<ISetNameplatePage, SetNameplateViewModel>();
                // Done is only pressed once the nameplate list has loaded.
                Until(() => nameplate.NameplateList != null);
                nameplate.Commands["Done"].Execute(null);
                nameplate.Commands["Done"].Execute(null);
                Answer("Optional nameplate values", "1"); // its mounting items empty there
                // Waits until the mounting type shows on the nameplate page before the last two
                // Done presses.
                Until(() => nameplate.NameplateList.Any(p => p.PropertyType == "AssetMountingType"));
                nameplate.Commands["Done"].Execute(null);
                nameplate.Commands["Done"].Execute(null);
                Answer("Asset added", "Done", 60);
                var card = (DashboardAssetDataSource)Page<IAssetDashboardPage, AssetDashboardViewModel>().DashboardCards.Single(c => c.Type == DashboardCardType.Asset).DataSource;
                var mounting = new[] { "FootMount", "Top", "Landscape" };
                var localization = DependencyManager.Resolve<ILocalization>();
                // The card holds localized short texts, so each mounting value is looked up as
                // "MountingItemShort_" plus its key, e.g. "MountingItemShort_Top".
                Until(() => mounting.All(v => card.OptionalValues.Any(f => (string)f.Value == localization.GetString("MountingItemShort_" + v))));
                var properties = Cloud("api/v1/Assets").Single()["assetProperties"];
                // The type order matches the mounting array: FootMount is the AssetMountingType,
                // Top the TerminalBoxPosition and Landscape the SensorMountingOrientation. Single
                // throws if a type is stored twice or not at all.
                Assert.Equal(mounting, new[] { "AssetMountingType", "TerminalBoxPosition", "SensorMountingOrientation" }
                    .Select(t => (string)properties.Single(p => (string)p["assetPropertyType"] == t)["assetPropertyValue"])); // each once, the mounting page's
            }
            finally
            {
                // Removed even when an assertion fails, so later tests in the "AppTests"
                // collection don't scan this sensor.
                BleSimulation.Remove(sensor);
            }
        }
    }
}
