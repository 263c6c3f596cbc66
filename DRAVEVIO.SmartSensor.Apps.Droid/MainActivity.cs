using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using DRAVEVIO.SmartSensor.Apps.Droid.Platform;
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.UI.Phone;
using Java.Util;
using Octane.Xamarin.Forms.VideoPlayer.Android;
using Plugin.Permissions;
using Rg.Plugins.Popup;
using DRAVEVIO.SmartSensor.Apps.Droid;
using WELLATO.XForms.Controls.Droid.Platform;
using Android.Media;

namespace DRAVEVIO.SmartSensor.Apps.Droid
{
    /// <summary>
    /// Main entry point for android platforms.
    /// </summary>
    [Activity(Theme = "@style/NoActionBarTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
        /// <remarks>
        /// Called after the activity is first created.
        /// </remarks>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Popup.Init(this);
            Xamarin.Essentials.Platform.Init(this, bundle);
            FormsVideoPlayer.Init();
            // Runs before LoadApplication so the calendar exists before any Forms page can create
            // a date picker.
            InitThaiCalendarCrashFix();

            // Checked before LoadApplication because App receives the flag. The tap is handled
            // only after the application is loaded.
            var isRemoteNotification = RemoteNotification.IsNotificationIntent(Intent);

            LoadApplication(new App(this, isRemoteNotification));

            if (isRemoteNotification)
            {
                RemoteNotification.HandleTapping(Intent);
            }

            // OnCreate is async void, so everything after this await runs once Android has already
            // returned from OnCreate.
            await RemoteNotification.StartServiceAsync();
        }

        /// <summary>
        /// Called when permisson was requested.
        /// </summary>
        /// <param name="requestCode">The request code.</param>
        /// <param name="permissions">List of permissions.</param>
        /// <param name="grantResults">Grant results.</param>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Exceptions from the plugin are discarded so the base implementation still receives
            // the result.
            try
            {
                PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            catch
            {
                // ignored
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Called before closing the app.
        /// </summary>
        public override void OnBackPressed()
        {
            // Popups get the back press first. base.OnBackPressed is passed as the action to run
            // when no popup takes it.
            Popup.SendBackPressed(base.OnBackPressed);
        }

        /// <summary>
        /// When app is minimized.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            // Data is saved each time the activity leaves the foreground.
            AppLogic.Current.OnSaveData();
        }

        /// <summary>
        /// Called when app is entered again.
        /// </summary>
        protected override void OnResume()
        {
            // Every resume dispatches null before the base call. A callback still registered after
            // AuthCallbackActivity delivered the data string will therefore also receive null, so
            // callbacks must handle null.
            AuthCallbackActivity.DispatchCallbacks(null);
            base.OnResume();
        }

        /// <summary>
        /// Called when app is closed.
        /// </summary>
        protected override void OnDestroy()
        {
            (Xamarin.Forms.Application.Current as App)?.OnDestroy();
            base.OnDestroy();
        }

        /// <summary>
        /// Called for processing a new notification.
        /// </summary>
        /// <param name="intent">Intent.</param>
        protected override void OnNewIntent(Intent intent)
        {
            // With LaunchMode.SingleTask, intents for a running instance arrive here instead of in
            // OnCreate. Unlike OnCreate, this passes every new intent to HandleTapping without
            // checking IsNotificationIntent.
            base.OnNewIntent(intent);

            RemoteNotification.HandleTapping(intent);
        }

        /// <summary>
        /// Due to the Android crash in the combination of DatePicker using ThaiCalendar and
        /// a smartphone using thai buddhist calendar
        /// https://bugzilla.xamarin.com/53/53617/bug.html
        /// https://bugzilla.xamarin.com/54/54493/bug.html
        /// In both cases the calendar is triggered too early.
        /// As a workaround if the Thai calendar is kept as the default calendar it gets initialized too early
        /// and is no longer required by the datepicker.
        /// Creating the instance here solves this issue.
        /// </summary>
        private static void InitThaiCalendarCrashFix()
        {
            if (Locale.Default.ToString() == "th_TH")
            {
                // The instance is never used; only its construction matters.
                System.Globalization.ThaiBuddhistCalendar cal = new System.Globalization.ThaiBuddhistCalendar();
            }
        }
    }
}
