using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.Connectivity.SDK.Tests.SensorJobs;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Simulation;
using Plugin.Connectivity;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Screens
{
    /// <summary>
    /// Editing an asset from its dashboard (info, mounting, nameplate, pictures) and adding a plant, against the cloud replacement.
    /// </summary>
    [Collection("AppTests")]
    public class AssetEditScreenTests : SensorScreenHost
    {
        [Fact]
        public void Edited_asset_info_reaches_the_cloud()
        {
            var dashboard = OpenDashboard("Pump 1");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.EditAssetInformation));
            var info = Page<ISetAssetInfoPage, SetAssetInfoViewModel>();
            // The test waits until the stored values are loaded before typing, so the load cannot
            // replace the edited ones.
            Until(() => info.AssetName == "Pump 1");
            (info.AssetName, info.Description, info.SerialNumber) = ("Pump 1b", "Cooling water", "P-778");
            info.Commands["Done"].Execute(null);
            // The cloud is polled because the save reaches it asynchronously.
            Until(() => Cloud("api/v1/Assets").Any(a => (string)a["assetName"] == "Pump 1b" && (string)a["description"] == "Cooling water"));
        }

        [Fact]
        public void Edited_mounting_reaches_the_cloud_beside_the_nameplate()
        {
            // A nameplate voltage is seeded to check that saving the mounting keeps the other
            // properties.
            var dashboard = OpenDashboard("Pump 2", properties: "[{\"assetPropertyType\":\"Nameplate_Voltage\",\"assetPropertyValue\":\"400\"}]");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.EditMountingInformation));
            var mounting = Page<ISetAssetMountingPage, SetAssetMountingViewModel>();
            Until(() => mounting.MountingImage != null); // set once the suggested values are ready
            // Each page index is selected before its value is set, so each value lands on its own
            // page.
            foreach (var (page, value) in new[] { (0, "FlangeMount"), (1, "Bottom"), (2, "Landscape") })
            {
                mounting.Commands["ChangePage"].Execute(page);
                mounting.Commands["SetMountingValue"].Execute(value);
            }
            mounting.Commands["Done"].Execute(null);
            // This waits on the terminal box position set on page 1, so the voltage check below
            // only runs once the save has arrived.
            Until(() => Cloud("api/v1/Assets").Any(a => a["assetProperties"].Any(p => (string)p["assetPropertyType"] == "TerminalBoxPosition" && (string)p["assetPropertyValue"] == "Bottom")));
            // Single requires this test's asset to be the only one in the cloud.
            Assert.Contains(Cloud("api/v1/Assets").Single()["assetProperties"], p => (string)p["assetPropertyType"] == "Nameplate_Voltage" && (string)p["assetPropertyValue"] == "400");
        }

        [Fact]
        public void A_picture_picked_from_the_gallery_and_set_as_default_reaches_the_cloud()
        {
            var dashboard = OpenDashboard("Pump 3");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.AddEditPhoto));
            PickDefaultPicture();
            // The picture types are sorted so the check does not depend on the order in which the
            // cloud returns the pictures.
            Until(() => Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Pump 3")["assetPictures"].Select(p => (string)p["pictureType"]).OrderBy(t => t).SequenceEqual(new[] { "AssetImage", "Attachment" }));
        }

        [Fact]
        public void An_info_edit_made_offline_is_kept_in_the_change_log_and_reaches_the_cloud_on_sync()
        {
            var dashboard = OpenDashboard("Pump 7");
            var network = (ConnectivityImplementation)CrossConnectivity.Current;
            // The network goes offline before the edit page opens, so the save has to go to the
            // change log.
            network.SetConnected(false);
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.EditAssetInformation));
            var info = Page<ISetAssetInfoPage, SetAssetInfoViewModel>();
            Until(() => info.AssetName == "Pump 7");
            (info.AssetName, info.SerialNumber) = ("Pump 7b", "P-7");
            info.Commands["Done"].Execute(null);
            Shown("The asset was saved.");
            // This is checked right after the save was confirmed, when nothing has reached the
            // cloud yet.
            Assert.DoesNotContain(Cloud("api/v1/Assets"), a => (string)a["assetName"] == "Pump 7b");
            network.SetConnected(true);
            Navigation.ReturnPageAsync<IAssetListPage>().Wait();
            // The edit only reaches the cloud after reconnecting and syncing from the asset list.
            Page<IAssetListPage, AssetListViewModel>().Commands["Sync"].Execute(null);
            Until(() => Cloud("api/v1/Assets").Any(a => (string)a["assetName"] == "Pump 7b" && (string)a["serialNumber"] == "P-7"));
        }

        [Fact]
        public void A_plant_added_while_editing_the_asset_info_reaches_the_cloud()
        {
            // The added plant's expected city and country code match this address. Both variables
            // are cleared in finally so they do not carry into later tests.
            Environment.SetEnvironmentVariable("SMARTSENSOR_POSITION", "59.3326,18.0649");
            Environment.SetEnvironmentVariable("SMARTSENSOR_ADDRESS", "{\"CountryCode\":\"SE\",\"Locality\":\"Stockholm\",\"PostalCode\":\"11122\",\"Thoroughfare\":\"Drottninggatan\"}");
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "S7C0000015401");
            try
            {
                // The asset's sensor identifier is the advertised name with a dash before the last
                // four digits. Passing it makes OpenDashboard wait for the asset to show as in
                // range.
                var dashboard = OpenDashboard("Pump 4", "S7C000001-5401");
                dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.EditAssetInformation));
                var info = Page<ISetAssetInfoPage, SetAssetInfoViewModel>();
                Until(() => info.ShowAddPlant && info.SelectedPlant != null);
                info.Commands["AddPlant"].Execute(null);
                var plant = Page<IAddPlantPage, AddPlantViewModel>();
                // The test waits for the country to be filled in before the name and industry are
                // set.
                Until(() => plant.Plant.Country != null);
                (plant.Plant.Name, plant.Plant.Industry) = ("Harbour", plant.Industries.First());
                plant.Commands["Done"].Execute(null);
                // The new plant has to come back selected on the info page before the asset is
                // saved.
                Until(() => Navigation.CurrentPage == typeof(ISetAssetInfoPage) && info.SelectedPlant?.Label == "Harbour");
                info.SerialNumber = "P-4";
                info.Commands["Done"].Execute(null);
                Until(() => Cloud("api/v1/Assets").Any(a => (string)a["plantName"] == "Harbour"));
                var added = Cloud("Plant").Single(p => (string)p["plantName"] == "Harbour");
                Assert.Equal(("Stockholm", "SE", 1), ((string)added["city"], (string)added["countryCode"], (int)added["industryTypeID"]));
            }
            finally
            {
                BleSimulation.Remove(sensor);
                Environment.SetEnvironmentVariable("SMARTSENSOR_POSITION", null);
                Environment.SetEnvironmentVariable("SMARTSENSOR_ADDRESS", null);
            }
        }

        [Fact]
        public void Taking_responsibility_for_an_asset_in_range_records_the_signed_in_user_in_the_cloud()
        {
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "S7C0000015404");
            try
            {
                var dashboard = OpenDashboard("Pump 8", "S7C000001-5404");
                dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.TakeResponsibility));
                var user = DependencyManager.Resolve<ISessionStore>().AuthSession.UserId;
                // The responsible ID must match the user of the signed-in session.
                Until(() => Cloud("api/v1/Assets").Any(a => (string)a["assetResponsibleName"] == "carl@example.com" && (int?)a["assetResponsibleID"] == user));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void A_nameplate_edited_with_the_bearing_designation_is_written_to_the_sensor_and_reaches_the_cloud()
        {
            var sensor = NameplateSensor("S7C0000015402");
            try
            {
                var nameplate = OpenNameplate("Pump 5", "S7C000001-5402");
                var bearing = nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_DSBearing");
                nameplate.Commands["GoValueSelectionWizard"].Execute(bearing.PropertyType);
                var designation = Page<IBearingDesignationPage, BearingDesignationViewModel>();
                // Only the size is changed, and the designation built from it is expected to read
                // 6320.
                designation.BearingDesignation.Size = "20";
                designation.Commands["CompleteEditingBearing"].Execute(null);
                Until(() => Navigation.CurrentPage == typeof(ISetNameplatePage) && bearing.PrimaryValue == "6320");
                nameplate.Commands["Done"].Execute(null);
                nameplate.Commands["Done"].Execute(null);
                Until(() => Cloud("api/v1/Assets").Single()["assetProperties"].Any(p => (string)p["assetPropertyType"] == "Nameplate_DSBearing" && (string)p["assetPropertyValue"] == "6320"));
                // This takes the writes after the one starting 21 2A, up to the first one starting
                // 0x24. It drops the first 4 bytes of each and joins the rest, so the designation
                // is searched for in the written payload text.
                var written = sensor.Written.SkipWhile(w => !w.Take(2).SequenceEqual(Hex.ToBytes("21 2A"))).Skip(1).TakeWhile(w => w[0] != 0x24).SelectMany(f => f.Skip(4)).ToArray();
                Assert.Contains("6320", Encoding.ASCII.GetString(written));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void A_nameplate_value_out_of_range_or_left_empty_is_refused_and_nothing_is_sent()
        {
            var sensor = NameplateSensor("S7C0000015403");
            try
            {
                var nameplate = OpenNameplate("Pump 6", "S7C000001-5403");
                // The value 123456 is above the 99999 V limit shown below.
                nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_Voltage").PrimaryValue = "123456";
                nameplate.Commands["Done"].Execute(null);
                nameplate.Commands["Done"].Execute(null);
                Shown("Voltage: 1 to 99999 V");
                // An empty value is refused with its own message.
                nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_Voltage").PrimaryValue = "";
                nameplate.Commands["Done"].Execute(null);
                Shown("Enter the voltage.");
                Assert.Equal(typeof(ISetNameplatePage), Navigation.CurrentPage);
                // The asset was posted without properties, so an empty list means nothing was
                // saved.
                Assert.Empty(Cloud("api/v1/Assets").Single()["assetProperties"]);
                // No write starts with 21 2A, so nothing was sent to the sensor either.
                Assert.DoesNotContain(sensor.Written, w => w.Take(2).SequenceEqual(Hex.ToBytes("21 2A")));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void A_nameplate_value_validated_with_go_next_moves_to_the_next_value()
        {
            var sensor = NameplateSensor("S7C0000012851");
            try
            {
                var nameplate = OpenNameplate("Pump 7", "S7C000001-2851");
                var voltage = nameplate.NameplateList.IndexOf(nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_Voltage"));
                nameplate.SelectedIndex = voltage;
                // With GoNext set, validation moves the selection one entry down.
                nameplate.Commands["ValidateNameplateValue"].Execute(new NameplateValueChangedArgs { PropertyType = "Nameplate_Voltage", GoNext = true });
                Until(() => nameplate.SelectedIndex == voltage + 1);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>
        /// Each Answer pairs a request with the reply the simulated sensor sends. 21 2A is the
        /// write the nameplate tests look for in Written.
        /// </summary>
        private static SimulatedDevice NameplateSensor(string name) => SmartSensorJobTests.Sensor(name)
            .Answer(Hex.ToBytes("21 42"), Hex.ToBytes("25 00 00"))
            .Answer(Hex.ToBytes("21 22"), Hex.ToBytes("25 00 0C"))
            .Answer(Hex.ToBytes("22 00 80 08"), SmartSensorJobTests.Frames(SmartSensorJobTests.Nameplate()))
            .Answer(Hex.ToBytes("21 2A"), Hex.ToBytes("22 00"));

        private SetNameplateViewModel OpenNameplate(string assetName, string sensorId)
        {
            var dashboard = OpenDashboard(assetName, sensorId);
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.EditNameplateInformation));
            var nameplate = Page<ISetNameplatePage, SetNameplateViewModel>();
            // The list may still be null, and ?. with == true waits through both null and empty.
            Until(() => nameplate.NameplateList?.Any() == true);
            return nameplate;
        }

        /// <summary>
        /// Every call posts a new "Plant A", and the asset is put in the plant posted last.
        /// </summary>
        private AssetDashboardViewModel OpenDashboard(string assetName, string sensorId = null, string properties = "[]")
        {
            PostPlant("Plant A", 1);
            var plantId = (int)Cloud("Plant").Last()["plantID"];
            using (var client = Client())
            {
                // The body is built by hand, so properties must already be a JSON array. createdOn
                // uses the round-trip "O" format. Without a sensor ID the identifier is "SN-" plus
                // the asset name.
                var body = $"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"{assetName}\",\"plantID\":{plantId},\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"{sensorId ?? "SN-" + assetName}\",\"firmWareVersion\":\"2.7.1\",\"createdOn\":\"{DateTime.UtcNow:O}\",\"assetProperties\":{properties}}}";
                client.PostAsync(Url + "api/v3/assets", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            }
            StartToAssetList();
            var list = (AssetListViewModel)Navigation.CurrentViewModel;
            if (sensorId != null)
                list.Commands["SelectFilterItem"].Execute(list.MenuItems.First(m => m.Id == (int)MenuFilterAction.InRange));
            var assets = DependencyManager.Resolve<MemoryStorage<AssetExtendedResponse>>();
            Until(() => assets.Items.Any(a => a.AssetName == assetName && (sensorId == null || a.SensorRange != SensorRange.OutOfRange)));
            Navigation.GoPageAsync<IAssetDashboardPage>(new AssetDashboardParameters(assets.Items.First(a => a.AssetName == assetName), DashboardCardType.Event));
            var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
            // This returns only when the menu exists and no popup is open, so menu commands are
            // not run under a popup.
            Until(() => dashboard.MenuItems != null && !Popups.OpenPopups.Any());
            return dashboard;
        }

        /// <summary>
        /// Groups are flattened one level, and First throws if the dashboard has no item for the
        /// action.
        /// </summary>
        private static DashboardMenuItem MenuItem(AssetDashboardViewModel dashboard, DashboardMenuAction action) =>
            dashboard.MenuItems.SelectMany(p => p.IsGroup ? p.SubItems : new[] { p }).First(p => p.Action == action);
    }
}
