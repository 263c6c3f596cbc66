using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Screens
{
    /// <summary>
    /// What the user views and does from an asset's dashboard and the menu: events, trends, transfer, product info and spare parts.
    /// </summary>
    [Collection("AppTests")]
    public class AssetViewScreenTests : AssetScreenHost
    {
        [Fact]
        public void An_event_on_the_dashboard_gets_a_comment_and_is_closed_with_a_reason_in_the_cloud()
        {
            var dashboard = OpenDashboard("Fan 5");
            // The card's data source is polled as it stands, so events added or removed later must
            // show through this same enumerable.
            Until(() => dashboard.SelectedCard == DashboardCardType.HealthParameter); // the event card has loaded the asset's events (none), as a user sees before adding one
            dashboard.Commands["AddNewEvent"].Execute(null);
            Answer("Add event", "OK");
            var events = (IEnumerable<EventLogResponse>)dashboard.DashboardCards.First(c => c.Type == DashboardCardType.Event).DataSource;
            Until(() => events.Any());
            var id = events.First().EventLogId;

            dashboard.Commands["PostComment"].Execute(new EventLogCommentRequest { EventLogID = id, Comment = "Belt retensioned" });
            // Each step waits for the cloud first, so the close is sent only after the comment is
            // stored.
            Until(() => CloudEvent(id)["comments"].Any(c => (string)c["comment"] == "Belt retensioned"));
            dashboard.Commands["DismissEventLog"].Execute(new EventLogCommentRequest { EventLogID = id });
            // The answer has a leading "1" before the reason, and the cloud comment checked below
            // is "fixed on site" alone.
            Answer("Close the event", "1 fixed on site");
            Until(() => (bool?)CloudEvent(id)["isClosed"] == true && CloudEvent(id)["comments"].Any(c => (string)c["comment"] == "fixed on site"));
            // Closing takes the event off the card, which was empty before it was added.
            Until(() => !events.Any());
        }

        [Fact]
        public void Trend_data_opened_from_the_dashboard_shows_the_measurements_the_cloud_holds_once_each()
        {
            var assetId = PostMonitoredAsset(1, "Pump 6");
            // ToList fixes the Guids, so both posts below carry the same unique IDs.
            var load = new
            {
                assetID = assetId, uniqueID = Guid.NewGuid(), measurementTakenOn = DateTime.UtcNow,
                trendData = new[] { (2, "61"), (1, "64") }.Select(p => new
                {
                    uniqueID = Guid.NewGuid(), measurementCreatedOn = DateTime.UtcNow.AddHours(-p.Item1),
                    trendValues = new[] { new { measurementTypeCode = "Temperature", value = p.Item2 } }
                }).ToList()
            };
            Post("Measurement/Load", load);
            // The same load is posted a second time, and the assertion still expects each value
            // only once.
            Post("Measurement/Load", load);
            ShowDashboard("Pump 6").Commands["ShowTrendData"].Execute(null);
            var trendData = Page<ITrendDataPage, TrendDataViewModel>();
            Until(() => trendData.HistoricalDataFirst?.Any() == true);
            // Points come oldest first: 61 was taken two hours ago and 64 one hour ago.
            Assert.Equal(new[] { 61.0, 64.0 }, trendData.HistoricalDataFirst.Select(p => p.Value));
        }

        [Fact]
        public void The_health_card_shows_the_latest_health_values_with_their_units_and_the_health_their_intervals_give_and_settings_offer_the_unit_groups()
        {
            var assetId = PostMonitoredAsset(1, "Motor 11");
            Post("Measurement/Load", new
            {
                assetID = assetId, uniqueID = Guid.NewGuid(), measurementTakenOn = DateTime.UtcNow,
                trendData = new[] { new { uniqueID = Guid.NewGuid(), measurementCreatedOn = DateTime.UtcNow, trendValues = new[]
                {
                    new { measurementTypeCode = "SkinTemp", value = "43.5" }, new { measurementTypeCode = "OverallVibration", value = "4.5" }, new { measurementTypeCode = "Speed", value = "1490" }
                } } }
            });
            // Speed was posted but is not among the health values asserted below. Only vibration
            // and temperature are.
            var dashboard = ShowDashboard("Motor 11");
            var health = (IEnumerable<DashboardDataField>)dashboard.DashboardCards.First(c => c.Type == DashboardCardType.HealthParameter).DataSource;
            Until(() => health.Any());
            // Vibration comes before temperature. 4.5 mm/s rates Weak and 43.5 °C rates Healthy.
            Assert.Equal(new[] { ("4.5", "mm/s", AssetHealthStatus.Weak), ("43.5", "°C", AssetHealthStatus.Healthy) }, health.Select(f => ((string)f.Value, f.Metric, f.Status)));
            Assert.Equal(AssetHealthStatus.Weak, dashboard.Asset.HealthStatus); // the asset's as the list shows it: the worst of its health values

            Menu("GoSettings");
            var settings = Page<ISettingsPage, SettingsViewModel>();
            // Settings list each unit group as a "group: unit" text.
            Until(() => settings.Settings.Any(p => p.ToString() == "Velocity: mm/s"));
        }

        [Fact]
        public void Transfer_moves_the_asset_to_the_other_asset_group_its_organization_starts_with_in_the_cloud()
        {
            var organization = (int)JObject.Parse(Post("User/Organization", new { organizationName = "Acme" }, "carl@example.com"))["organizationID"];
            // The new organization has at least two groups. The asset goes into the first and must
            // end up in the second.
            var groups = Cloud($"AssetGroup?organizationId={organization}").Select(g => (int)g["assetGroupID"]).ToList();
            Post("api/v3/assets", new { uniqueID = Guid.NewGuid(), organizationID = organization, assetName = "Fan 8", assetTypeID = 1, sensorTypeID = 1, sensorIdentifier = "SN-Fan8", assetGroupID = groups[0] });
            var dashboard = ShowDashboard("Fan 8");
            dashboard.Commands["SelectMenuItem"].Execute(MenuItem(dashboard, DashboardMenuAction.TransferAsset));
            var transfer = Page<ITransferAssetPage, TransferAssetViewModel>();
            Until(() => transfer.AssetGroups?.Any() == true);
            // Single: the page offers only the group the asset is not already in.
            transfer.SelectedAssetGroup = transfer.AssetGroups.Single();
            transfer.Commands["Transfer"].Execute(null);
            Until(() => Cloud("api/v1/Assets").Any(a => (string)a["assetName"] == "Fan 8" && (int?)a["assetGroupID"] == groups[1]));
        }

        [Fact]
        public void Spare_parts_and_product_info_are_looked_up_by_the_serial_number()
        {
            PostMonitoredAsset(1, "Motor 9", "mx-900", new[]
            {
                new { assetPropertyType = "Nameplate_DSBearing", assetPropertyValue = "6316" }, new { assetPropertyType = "Nameplate_NDSBearing", assetPropertyValue = "6313" }
            });
            var dashboard = ShowDashboard("Motor 9");
            dashboard.Commands["SelectMenuItem"].Execute(new DashboardMenuItem(DashboardMenuAction.SparePartsInfo));
            var parts = Page<ISparePartsInformationPage, SparePartsInformationViewModel>();
            Until(() => parts.SparePartsList?.Any() == true);
            // The expected names end in a space, and the comparison is exact.
            Assert.Equal(new[] { "DE bearing 6316 ", "NDE bearing 6313 " }, parts.SparePartsList.Select(p => p.ProductName));

            Menu("QueryProductInfo");
            // The scanned code carries the serial number "mx-900" the asset was posted with, and
            // that leads back to "Motor 9".
            Page<IBarcodeScanPage, BarcodeScanViewModel>().Commands["SendActivationCode"].Execute("https://dravevio.com/p?SN=mx-900");
            var info = Page<IProductInfoPage, ProductInfoViewModel>();
            Until(() => info.AssetProperties?.Any() == true);
            Assert.Contains(info.AssetProperties, p => (string)p.Value == "Motor 9");
        }

        [Fact]
        public void Spare_parts_of_a_product_without_bearings_are_searched_without_a_crash()
        {
            // An empty property list gives the product no bearings to look up.
            PostMonitoredAsset(1, "Motor 19", "mx-1900", new object[0]);
            var dashboard = ShowDashboard("Motor 19");
            dashboard.Commands["SelectMenuItem"].Execute(new DashboardMenuItem(DashboardMenuAction.SparePartsInfo));
            var parts = Page<ISparePartsInformationPage, SparePartsInformationViewModel>();
            // Waits until the page has set up its commands before searching.
            Until(() => parts.Commands["SetSearchInput"] != null);

            ((WELLATO.XForms.Controls.Mvvm.RelayCommand)parts.Commands["SetSearchInput"]).ExecuteAsync("6316").Wait();

            // ExecuteAsync with Wait has run the search to its end, so an empty popup stack means
            // no error was shown.
            Assert.Empty(Popups.OpenPopups);
            Assert.False(parts.SparePartsList?.Any() ?? false);
        }

        /// <summary>
        /// All types and no grouping, so a closed event can still be found on its own by its ID.
        /// </summary>
        private JToken CloudEvent(long id) => Cloud("EventLog?eventLogType=All&groupEvents=false").First(e => (long)e["eventLogID"] == id);
    }
}
