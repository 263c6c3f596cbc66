using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.UI.Phone.Platform
{
    /// <summary>
    /// The phone features this machine has not (browser, e-mail, vibration, NFC, notifications, crash reporting ...):
    /// each prints what the phone would do. Bluetooth state and closing the app are real.
    /// </summary>
    public class ConsolePlatform : IBrowserService, IEmailService, IVibrationService, INfcService, ICrashAnalytics, IRemoteNotification,
        ILocalNotification, IClearWebViewCookies, IMessage, IOrientationService, IForceKeyboardDismissService, IPlatformFeatures
    {
        private readonly TextWriter _output;

        public ConsolePlatform(TextWriter output)
        {
            _output = output;
        }

        public bool OpenUri(string uri) => Print($"Browser: open {uri}");

        public bool SendEmail(IEnumerable<string> emailAddresses, string subject, string message, string attachmentPath) =>
            Print($"E-mail to {string.Join(", ", emailAddresses ?? Array.Empty<string>())}: \"{subject}\"{Environment.NewLine}{message}" +
                  (attachmentPath != null ? $"{Environment.NewLine}attachment: {attachmentPath}" : ""));

        public void StartVibration(int timeout) => Print($"Vibration: the phone vibrates for {timeout} s");

        public bool StopVibration() => Print("Vibration: stopped");

        public bool IsSupported() => true;

        public bool IsActive() => true;

        public bool ActivateNfc() => Print("NFC: open the NFC settings");

        public bool StartScan() => Print("NFC: field on, hold the phone to the sensor");

        public bool StopScan() => Print("NFC: field off");

        public void Initialize(HostingLocation hostingLocation) => Print($"Crash analytics: reporting to {hostingLocation}");

        public void Register(string notificationTag) => Print($"Remote notifications: registered for \"{notificationTag}\"");

        public void Unregister() => Print("Remote notifications: unregistered");

        public void ShowNotification(string title, string content, string identifier) => Print($"Notification {identifier}: {title} - {content}");

        public void DismissNotification(string identifier) => Print($"Notification {identifier}: dismissed");

        public void ClearCookies() => Print("Web view: cookies cleared");

        public void LongAlert(string message) => Print(message);

        public void ShortAlert(string message) => Print(message);

        public void SetSupportedOrientation(OrientationType orientation) => Print($"Screen orientation: {orientation}");

        public void DismissKeyboard()
        {
        }

        public void OpenTimeSettings() => Print("Settings: date & time");

        public void CloseApplication()
        {
            Print("Closing the app");
            Environment.Exit(0);
        }

        public bool IsBluetoothActive() => new PlatformServices().IsBluetoothOn();

        public bool ActivateBluetooth()
        {
            Print("Bluetooth: asking the user to switch it on");
            return IsBluetoothActive();
        }

        public bool IsLocationActive() => true;

        public bool ActivateLocation() => true;

        public bool IsVibrationActivationEnabled() => true;

        public float GetStatusBarHeight() => 0;

        public bool IsGooglePlayServicesAvailable() => false;

        private bool Print(string text)
        {
            _output.WriteLine($"[phone] {text}");
            return true;
        }
    }
}
