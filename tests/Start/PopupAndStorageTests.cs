using System;
using System.IO;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.UI.Phone.Navigation;
using DRAVEVIO.SmartSensor.UI.Phone.Platform;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Start
{
    public class PopupAndStorageTests
    {
        private readonly StringWriter _screen = new StringWriter();

        [Fact]
        public async System.Threading.Tasks.Task A_popup_shows_its_text_and_returns_the_answered_result()
        {
            // Output goes to a StringWriter so the test can read what the popup printed.
            var popups = new PopupManager(_screen);
            DialogResult? result = null;

            await popups.ShowMessageAsync("Logout", "Do you want to log out?", "No", "Yes", r => result = r);

            Assert.Contains("Do you want to log out?", _screen.ToString());
            // "No" is passed before "Yes", yet Yes is listed first, so "2" picks No and gives
            // Cancel.
            Assert.Contains("[1] Yes  [2] No", _screen.ToString());
            // An unknown answer still counts as taken while a popup is open, but leaves it open
            // with no result.
            Assert.True(popups.Answer("maybe"));
            Assert.Null(result);
            Assert.True(popups.Answer("2"));
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Empty(popups.OpenPopups);
            // Once the popup has closed, nothing takes the answer, so Answer returns false.
            Assert.False(popups.Answer("1"));
        }

        [Fact]
        public async System.Threading.Tasks.Task An_editing_popup_sets_the_answered_values()
        {
            var popups = new PopupManager(_screen);
            var config = new SensorConfigData { MeasurementInterval = TimeSpan.FromMinutes(60) };
            // The flag is cleared first so that the check further down proves the popup set it.
            config.IsModifiedFlag = false;
            DialogResult? result = null;

            await popups.ShowSetMeasurementIntervalPopupAsync(config, r => result = r);
            // An unknown property name leaves the popup open and sets no result.
            popups.Answer("ok Interval=1");
            Assert.Null(result);
            popups.Answer("ok MeasurementInterval=00:30:00");

            Assert.Equal(DialogResult.Ok, result);
            Assert.Equal(TimeSpan.FromMinutes(30), config.MeasurementInterval);
            Assert.True(config.IsModifiedFlag);
        }

        [Fact]
        public async System.Threading.Tasks.Task The_power_saving_popup_refuses_a_time_the_phones_picker_does_not_offer()
        {
            var popups = new PopupManager(_screen);
            PowerSavingConfig saved = null;

            await popups.ShowPowerSavingConfigPopupAsync(new PowerSavingConfig(), null, (r, c) => saved = c);
            // These are 25 hours, one day and one hour, and a time off the quarter hour; each
            // whole answer is refused.
            popups.Answer("ok DayConfig.StartTime=25:00 DayConfig.Duration=02:00");
            popups.Answer("ok DayConfig.StartTime=1.01:00");
            popups.Answer("ok DayConfig.StartTime=22:10");
            Assert.Null(saved);
            Assert.Contains("15-minute steps", _screen.ToString());
            popups.Answer("ok DayConfig.StartTime=22:15");

            Assert.Equal(TimeSpan.FromMinutes(22 * 60 + 15), saved.DayConfig.StartTime);
        }

        [Fact]
        public async System.Threading.Tasks.Task The_word_reset_inside_a_delete_comment_stays_in_the_comment_and_resets_no_sensor()
        {
            var popups = new PopupManager(_screen);
            string comment = null;
            int? reason = null;
            bool? reset = null;

            await popups.ShowDeleteAssetPopupAsync("Fan 4", true, new[] { new DRAVEVIO.SmartSensor.Logic.Model.MenuItemModel("Machine scrapped", 3) },
                (r, c, id, s) => { comment = c; reason = id; reset = s; });
            // "1" picks the first reason, with id 3; the rest is the comment, so its word "reset"
            // must not set the flag.
            popups.Answer("Delete 1 please reset the counter");

            Assert.Equal("please reset the counter", comment);
            Assert.Equal(3, reason);
            Assert.False(reset);
        }

        [Fact]
        public void Local_storage_keeps_its_data_for_the_next_start()
        {
            // A unique file per run keeps tests from sharing stored data.
            var path = Path.Combine(Path.GetTempPath(), $"storage-{Guid.NewGuid():N}.json");
            try
            {
                // Each write uses a new instance, so the data can only come back from the file,
                // and the second write must keep the first key.
                new LocalStorage(path).PutData("AuthSession", new PasswordCredentials { User = "anna", Expires = new DateTime(2030, 1, 2) });
                new LocalStorage(path).PutData("UserSawTutorial", true);

                var storage = new LocalStorage(path);
                Assert.Equal("anna", storage.GetData<PasswordCredentials>("AuthSession").User);
                Assert.True(storage.GetData<bool>("UserSawTutorial"));
                // A key never stored reads back as null.
                Assert.Null(storage.GetData<string>("PreferredLanguage"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        private class PasswordCredentials
        {
            public string User { get; set; }
            public DateTime Expires { get; set; }
        }
    }
}
