using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Platform;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.SmartSensor.UI.Phone.Navigation
{
    /// <summary>
    /// Popups as text on the output. The popup on top is answered by a line: the number or name of a choice, then the value
    /// it asks for (Name=Value pairs where a popup edits values).
    /// </summary>
    public class PopupManager : IPopupManager
    {
        /// <summary>
        /// Used when ShowMessageAndAutoHideAsync gets no timeout.
        /// </summary>
        private static readonly TimeSpan DefaultAutoHideTimeout = TimeSpan.FromSeconds(3);

        private readonly TextWriter _output;
        /// <summary>
        /// Open popups in opening order; the last one is on top and is the only one Answer reaches.
        /// The auto-hide continuation runs on the thread pool, so every access takes this lock.
        /// </summary>
        private readonly List<ConsolePopup> _popups = new List<ConsolePopup>();
        private bool _progressShown;

        public PopupManager(TextWriter output)
        {
            _output = output;
        }

        public IReadOnlyList<IPopup> OpenPopups
        {
            // A copy, so callers can read it and show or close popups without holding the lock.
            get { lock (_popups) return _popups.ToList(); }
        }

        /// <summary>
        /// Answers the popup on top; false when no popup is open.
        /// </summary>
        public bool Answer(string line)
        {
            ConsolePopup popup;
            lock (_popups) popup = _popups.LastOrDefault();
            if (popup == null)
                return false;

            // Splits at the first space only: "2 reset motor replaced" gives choice "2" and value
            // "reset motor replaced". An empty line gives an empty choice and never matches a
            // number.
            var parts = (line ?? string.Empty).Trim().Split(new[] { ' ' }, 2);
            var value = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            // Numbers are 1-based, as printed. A number out of range falls back to a
            // case-insensitive match on the label, and the first matching label wins.
            var choice = int.TryParse(parts[0], out var number) && number >= 1 && number <= popup.Choices.Count
                ? popup.Choices[number - 1]
                : popup.Choices.FirstOrDefault(c => string.Equals(c.Label, parts[0], StringComparison.OrdinalIgnoreCase));
            // A failed check prints its message and leaves the popup open, so the line still
            // counts as answered.
            var error = choice == null ? "Answer with the number of a choice" : choice.Check?.Invoke(value);
            if (error != null)
            {
                _output.WriteLine(error);
                return true;
            }

            // The popup is removed before Then runs, so a popup opened by Then ends up on top. If
            // the popup was already closed, for instance by an auto-hide timer, Then does not run.
            if (Close(popup))
                choice.Then?.Invoke(value);
            return true;
        }

        public Task<IPopup> ShowMessageAsync(string message, bool isError = false, bool isCancelable = true, DialogClosedEventHandler dialogClosedCallback = null)
        {
            // A null Back button is dropped in Show, so a message that can't be cancelled offers
            // only OK.
            return Show(isError ? "Error" : null, message, Button("OK", DialogResult.Ok, dialogClosedCallback),
                isCancelable ? Button("Back", DialogResult.Cancel, dialogClosedCallback) : null);
        }

        public Task<IPopup> ShowMessageAsync(string title, string message, string cancelText = null, string confirmText = null,
            DialogClosedEventHandler dialogClosedCallback = null, bool dismissable = true, bool cancelable = true)
        {
            return ShowMessageAsync(title, message, cancelText, null, confirmText, dialogClosedCallback, dismissable, cancelable);
        }

        public Task<IPopup> ShowMessageAsync(string title, string message, string cancelText, string neutralText, string confirmText,
            DialogClosedEventHandler dialogClosedCallback, bool dismissable = true, bool cancelable = true)
        {
            // Without cancelText, Back appears only if the popup is dismissable or cancelable.
            return Show(title, message,
                Button(confirmText ?? "OK", DialogResult.Ok, dialogClosedCallback),
                neutralText != null ? Button(neutralText, DialogResult.Neutral, dialogClosedCallback) : null,
                cancelText != null ? Button(cancelText, DialogResult.Cancel, dialogClosedCallback)
                    : dismissable || cancelable ? Button("Back", DialogResult.Cancel, dialogClosedCallback) : null);
        }

        public async Task<IPopup> ShowMessageAndAutoHideAsync(string title = null, string message = null, DialogClosedEventHandler onClosed = null, TimeSpan? autoClosingTimeout = null)
        {
            var popup = (ConsolePopup)await Show(title, message, Button("OK", DialogResult.Ok, onClosed));
            // Closed is only called from Complete, so the timer reports Ok through it. Answering
            // OK calls the button's callback instead, and because Complete only acts on an open
            // popup, the callback runs once either way.
            popup.Closed = r => onClosed?.Invoke(r);
            _ = Task.Delay(autoClosingTimeout ?? DefaultAutoHideTimeout).ContinueWith(_ => popup.Complete(DialogResult.Ok));
            return popup;
        }

        public Task ShowProgressAsync(string message = null)
        {
            // Progress is only printed; it adds no popup, so Answer never sees it.
            _progressShown = true;
            _output.WriteLine($"... {message ?? "please wait"}");
            return Task.CompletedTask;
        }

        public Task HideProgressAsync()
        {
            _progressShown = false;
            return Task.CompletedTask;
        }

        public bool IsProgressShown() => _progressShown;

        public Task HidePopupAsync(IPopup popup)
        {
            Close(popup as ConsolePopup);
            return Task.CompletedTask;
        }

        public Task HideAllPopupsAsync()
        {
            // Clearing calls no Closed handler or callback.
            lock (_popups) _popups.Clear();
            _progressShown = false;
            return Task.CompletedTask;
        }

        public Task ShowLanguageSelectorPopupAsync(IEnumerable<IMenuItemModel> languages, IMenuItemModel selectedLanguage, Action<IMenuItemModel> languageSelected)
        {
            // Disabled languages are left out, so the numbers follow the enabled ones only.
            return Show("Language", null, Items(languages?.Where(l => l.IsEnabled), l => l.Label + (l == selectedLanguage ? " (current)" : ""), l => languageSelected?.Invoke(l)).ToArray());
        }

        public Task ShowChinaLawPopupAsync(DialogClosedEventHandler dialogClosedCallback)
        {
            return Show("Jurisdiction", "Is the app used under the law of the People's Republic of China (data hosted in China)?",
                Button("Yes", DialogResult.Ok, dialogClosedCallback), Button("No", DialogResult.Cancel, dialogClosedCallback));
        }

        public Task ShowUserAgreementAsync(byte[] eulaPdf, DialogClosedEventHandler dialogClosedCallback)
        {
            return Show("End user license agreement", $"Read it in {SaveDocument("eula.pdf", eulaPdf)}",
                Button("Accept", DialogResult.Ok, dialogClosedCallback));
        }

        public async Task<ISyncPopup> ShowSyncPopupAsync(IEnumerable<ISyncPopupItemModel> items, DialogClosedEventHandler dialogClosedCallback)
        {
            var popup = (ConsolePopup)await Show("Synchronisation", null, Button("OK", DialogResult.Ok, dialogClosedCallback));
            // Details is evaluated on every Print, so items is enumerated again each time and
            // shows its current states.
            popup.Details = () => string.Join(Environment.NewLine, (items ?? Enumerable.Empty<ISyncPopupItemModel>()).Select(i => $"{i.State,-8} {i.Description}"));
            popup.Closed = r => dialogClosedCallback?.Invoke(r);
            return popup;
        }

        public async Task<IRawDataPopup> ShowRetrieveRawDataPopupAsync(DialogClosedEventHandler dialogClosedCallback)
        {
            var popup = (ConsolePopup)await Show("Raw data", "Retrieving raw data from the sensor", Button("Cancel", DialogResult.Cancel, dialogClosedCallback));
            popup.Closed = r => dialogClosedCallback?.Invoke(r);
            return popup;
        }

        public Task ShowEnterPasswordPopupAsync(PasswordInformation passwordInformation, Action<DialogResult, string> dialogClosedCallback)
        {
            return Show("Sensor password", "Enter the sensor's password",
                new Choice("OK", "<password>", p => CheckPassword(passwordInformation, p), p => dialogClosedCallback?.Invoke(DialogResult.Ok, p)),
                new Choice("Cancel", null, null, _ => dialogClosedCallback?.Invoke(DialogResult.Cancel, null)));
        }

        public Task ShowChangePasswordPopupAsync(Func<string, string, string, bool> validateInputs, PasswordInformation passwordInformation,
            Action<DialogResult, string, string> dialogClosedCallback)
        {
            // Words gives null for fewer than three words, which fails the check. Only the new
            // password goes to CheckPassword. For "1111 2222 2222", the callback gets "1111" and
            // "2222".
            return Show("Change password", "Enter the old password, the new one and the new one again",
                new Choice("OK", "<old> <new> <new again>", v => Words(v, 3) is { } w && validateInputs(w[0], w[1], w[2]) ? CheckPassword(passwordInformation, w[1]) : "The passwords are not valid",
                    v => dialogClosedCallback?.Invoke(DialogResult.Ok, Words(v, 3)[0], Words(v, 3)[1])),
                new Choice("Cancel", null, null, _ => dialogClosedCallback?.Invoke(DialogResult.Cancel, null, null)));
        }

        public Task ShowDeleteAssetPopupAsync(string assetName, bool isFactoryResetSupported, IEnumerable<IMenuItemModel> deleteReasons,
            Action<DialogResult, string, int?, bool> dialogClosedCallback)
        {
            var reasons = (deleteReasons ?? Enumerable.Empty<IMenuItemModel>()).ToList();
            // The first word has to be a reason number from 1 to the number of reasons.
            string Reason(string v) => Words(v, 1) is { } w && int.TryParse(w[0], out var n) && n >= 1 && n <= reasons.Count ? null : "Give the number of a reason";
            // The comment drops the reason number, and drops the second word if it is "reset" and
            // reset is supported. "2 reset motor replaced" gives reasons[1].Id, reset true and the
            // comment "motor replaced". Without reset support, "2 reset motor" gives the comment
            // "reset motor" and reset false.
            string Comment(string v) => string.Join(" ", v.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Where((w, i) => i > 0 || !IsReset(w)));
            bool IsReset(string word) => isFactoryResetSupported && word.Equals("reset", StringComparison.OrdinalIgnoreCase);
            return Show($"Delete {assetName}", "Why is the asset deleted?" + Environment.NewLine +
                string.Join(Environment.NewLine, reasons.Select((r, i) => $"  reason {i + 1}: {r.Label}")),
                new Choice("Delete", isFactoryResetSupported ? "<reason> [reset] [comment]" : "<reason> [comment]", Reason,
                    v => dialogClosedCallback?.Invoke(DialogResult.Ok, Comment(v), reasons[int.Parse(Words(v, 1)[0]) - 1].Id, Words(v, 2) is { } words && IsReset(words[1]))),
                new Choice("Cancel", null, null, _ => dialogClosedCallback?.Invoke(DialogResult.Cancel, null, null, false)));
        }

        public Task ShowRunningStatePopupAsync(string title, string description, double? threshold, string unitSymbol,
            Func<double, bool> validateThreshold, Action<DialogResult, string> dialogClosedCallback)
        {
            // An empty answer is accepted and passed on as an empty string. Numbers are read with
            // the invariant culture, so "2.5" is accepted and "2,5" is not.
            return Show(title, $"{description}{Environment.NewLine}Threshold: {threshold?.ToString(CultureInfo.InvariantCulture) ?? "-"} {unitSymbol}",
                new Choice("OK", $"[threshold in {unitSymbol}]", v => string.IsNullOrEmpty(v) || double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) && (validateThreshold?.Invoke(d) ?? true) ? null : "The threshold is not valid",
                    v => dialogClosedCallback?.Invoke(DialogResult.Ok, v)),
                new Choice("Cancel", null, null, _ => dialogClosedCallback?.Invoke(DialogResult.Cancel, null)));
        }

        public Task ShowSetAccelerometerRangePopupAsync(SensorConfigData sensorConfig, DialogClosedEventHandler dialogClosedCallback)
        {
            return ShowEditor("Accelerometer range", sensorConfig, dialogClosedCallback, nameof(SensorConfigData.Range));
        }

        public Task ShowSetMeasurementIntervalPopupAsync(SensorConfigData sensorConfig, DialogClosedEventHandler dialogClosedCallback)
        {
            return ShowEditor("Measurement interval", sensorConfig, dialogClosedCallback, nameof(SensorConfigData.MeasurementInterval));
        }

        public Task<IPopup> ShowPowerSavingConfigPopupAsync(PowerSavingConfig powerSavingConfig, PowerSavingConfigValidator validateConfig,
            Action<DialogResult, PowerSavingConfig> dialogClosedCallback)
        {
            string error = null;
            // Edit changes powerSavingConfig in place before the checks, so values from a rejected
            // answer stay on the object, and Cancel hands back that same object.
            return Show("Power saving", Describe(powerSavingConfig, nameof(PowerSavingConfig.IsWeeklyPowerSavingEnabled), nameof(PowerSavingConfig.DayConfig), nameof(PowerSavingConfig.WeekConfig)),
                new Choice("OK", "[Name=Value ...]", v => Edit(powerSavingConfig, v) ?? CheckTimes(powerSavingConfig) ?? (validateConfig == null || validateConfig(powerSavingConfig, out error) ? null : error ?? "The times are not valid"),
                    _ => dialogClosedCallback?.Invoke(DialogResult.Ok, powerSavingConfig)),
                new Choice("Cancel", null, null, _ => dialogClosedCallback?.Invoke(DialogResult.Cancel, powerSavingConfig)));
        }

        public Task ShowPowerSavingWeekDetailsAsync(PowerSavingWeekConfig weekSchedule, bool readOnly = true, EventHandler btnBottomClick = null, Action popupCloseAction = null)
        {
            var week = string.Join(Environment.NewLine, (weekSchedule ?? new PowerSavingWeekConfig()).Select(d => $"{d.Key,-10} {d.Value?.StartTime} - {d.Value?.EndTime}"));
            return Show("Power saving week", week,
                new Choice("Close", null, null, _ => popupCloseAction?.Invoke()),
                !readOnly && btnBottomClick != null ? new Choice("Save", null, null, _ => btnBottomClick(this, EventArgs.Empty)) : null);
        }

        public Task ShowPlantMapPopupAsync(PlantWithHealthResponse plant, IEnumerable<AssetWithHealthResponse> plantAssets, Action<int> assetSelected)
        {
            // Close has no action; it only removes the popup.
            return Show(plant?.PlantName, $"{plant?.Address} {plant?.City} ({plant?.LocationLatitude}, {plant?.LocationLongitude}) - {plant?.HealthStatus}",
                Items(plantAssets, a => $"{a.AssetName} ({a.HealthStatus})", a => assetSelected?.Invoke(a.AssetID)).Append(new Choice("Close", null, null, null)).ToArray());
        }

        public Task ShowChangeOperatingModePopupAsync(IEnumerable<OperatingModeItem> supportedModes, OperatingModeItem currentMode,
            Action<DialogResult, OperatingModeItem> dialogClosedCallback)
        {
            return Show("Operating mode", $"Current: {currentMode?.OperatingMode}",
                Items(supportedModes, m => $"{m.OperatingMode}{(m.IsSensorOn ? "" : " (sensor off)")}", m => dialogClosedCallback?.Invoke(DialogResult.Ok, m))
                    .Append(new Choice("Cancel", null, null, _ => dialogClosedCallback?.Invoke(DialogResult.Cancel, currentMode))).ToArray());
        }

        public Task<IPopup> ShowWirelessHartPopupAsync(WirelessHartSettings settings, DialogClosedEventHandler dialogClosedCallback)
        {
            return ShowEditor("WirelessHART", settings, dialogClosedCallback, nameof(WirelessHartSettings.Network), nameof(WirelessHartSettings.JoinKey), nameof(WirelessHartSettings.TagName));
        }

        public Task ShowSensorCalibratedDataPopupAsync(SensorCalibratedData calibratedData, float minCurrent, DialogClosedEventHandler dialogClosedCallback)
        {
            return Show("Calibration", Describe(calibratedData, nameof(SensorCalibratedData.MeasuredCurrent), nameof(SensorCalibratedData.CalibratedSpeed)) +
                    $"{Environment.NewLine}The measured current must be at least {minCurrent.ToString(CultureInfo.InvariantCulture)}",
                new Choice("OK", "[Name=Value ...]", v => Edit(calibratedData, v) ?? (calibratedData.MeasuredCurrent >= minCurrent ? null : "The measured current is too low"),
                    _ => dialogClosedCallback?.Invoke(DialogResult.Ok)),
                Button("Cancel", DialogResult.Cancel, dialogClosedCallback));
        }

        public Task<IPopup> ShowHandHeldMoreInfoPopupAsync(string title, string description, string note, string continueDescription)
        {
            return Show(title, string.Join(Environment.NewLine, new[] { description, note, continueDescription }.Where(t => !string.IsNullOrEmpty(t))),
                new Choice("OK", null, null, null));
        }

        public Task ShowAssetCardIconInfoPopupAsync(AssetExtendedResponse asset)
        {
            return Show(asset?.AssetName, Describe(asset, "HealthStatus", "BatteryLevel", "IsCommunicating", "MeasurementStatus", "IsFavorite", "LastSyncTimeStamp"), new Choice("OK", null, null, null));
        }

        public Task ShowEventClosingReasonPopupAsync(IEnumerable<IMenuItemModel> closingReasons, Action<DialogResult, EventClosingReason, string> dialogClosedCallback)
        {
            // The choice is picked by number or by reason label; the value after it is passed on
            // as the comment, and the item's Id is cast to EventClosingReason.
            return Show("Close the event", "Choose the reason; a comment may follow it",
                (closingReasons ?? Enumerable.Empty<IMenuItemModel>()).Select(r => new Choice(r.Label, "[comment]", null,
                    v => dialogClosedCallback?.Invoke(DialogResult.Ok, (EventClosingReason)r.Id, v)))
                    .Append(new Choice("Cancel", null, null, _ => dialogClosedCallback?.Invoke(DialogResult.Cancel, EventClosingReason.None, null))).ToArray());
        }

        public Task ShowSelectConfigProfilePopupAsync(IEnumerable<ConfigurationProfile> configProfiles, Action<DialogResult, ConfigurationProfile> dialogClosedCallback)
        {
            return Show("Configuration profile", null,
                Items(configProfiles, p => p.ConfigurationProfileName, p => dialogClosedCallback?.Invoke(DialogResult.Ok, p))
                    .Append(new Choice("Cancel", null, null, _ => dialogClosedCallback?.Invoke(DialogResult.Cancel, null))).ToArray());
        }

        public Task ShowBroadcastNotificationPopupAsync(byte[] pdfData, DialogClosedEventHandler dialogClosedCallback)
        {
            return Show("Notification", $"Read it in {SaveDocument("notification.pdf", pdfData)}",
                Button("Read", DialogResult.Ok, dialogClosedCallback), Button("Later", DialogResult.Cancel, dialogClosedCallback));
        }

        public Task ShowChooseSubscriptionAsync(SensorSubscriptionDetailsResponse oldSubscription, SensorSubscriptionDetailsResponse newSubscription,
            Action<DialogResult, bool> dialogClosedCallback)
        {
            // "Old" reports true and "New" reports false.
            string Text(SensorSubscriptionDetailsResponse s) => s == null ? "none" : $"{s.SubscriptionLevel} until {s.EndDate?.ToString("d", CultureInfo.InvariantCulture) ?? "-"}";
            return Show("Subscription", $"Old sensor: {Text(oldSubscription)}{Environment.NewLine}New sensor: {Text(newSubscription)}",
                new Choice("Old", null, null, _ => dialogClosedCallback?.Invoke(DialogResult.Ok, true)),
                new Choice("New", null, null, _ => dialogClosedCallback?.Invoke(DialogResult.Ok, false)));
        }

        public Task ShowSetNetworkConfigPopupAsync(Action<DialogResult, NetworkConfiguration> dialogClosedCallback)
        {
            return ShowNetworkConfig(DependencyManager.Resolve<SetNetworkConfigurationViewModel>(), dialogClosedCallback);
        }

        /// <summary>The popup's view model takes the user's commands until it closes itself.</summary>
        private Task<IPopup> ShowNetworkConfig(SetNetworkConfigurationViewModel viewModel, Action<DialogResult, NetworkConfiguration> closed)
        {
            // Answer closes this popup before a command runs, so Run shows it again unless the
            // view model has closed itself.
            Action<string> Run(string command) => _ =>
            {
                // Counted before the command, so a popup opened by the command can be detected
                // afterwards.
                var open = OpenPopups.Count;
                viewModel.Commands[command].Execute(null);
                if (viewModel.IsClosed)
                    closed?.Invoke(viewModel.DialogResult, viewModel.NetworkConfig);
                else if (OpenPopups.Count > open && OpenPopups.Last() is ConsolePopup message) // the phone's popup shows again once its message is answered
                    for (var i = 0; i < message.Choices.Count; i++)
                    {
                        var answer = message.Choices[i];
                        // Each choice of the popup opened by the command gets wrapped, so
                        // answering that popup brings the configuration popup back. answer is
                        // declared inside the loop, so each wrapper keeps its own choice.
                        message.Choices[i] = new Choice(answer.Label, answer.Hint, answer.Check, v => { answer.Then?.Invoke(v); ShowNetworkConfig(viewModel, closed); });
                    }
                else
                    ShowNetworkConfig(viewModel, closed);
            };
            return Show("Network configuration", $"Step {viewModel.CurrentSetupStep}: ConnectionType ({string.Join("|", Enum.GetNames(typeof(ConnectionType)))}), " +
                    "LanConfig.AutoDHCP/IPAddress/SubnetMask/Gateway/Dns1/Dns2, GprsConfig.IsDRAVEVIOSim/APN/PhoneNo/Username/Password",
                new Choice("Done", "[Name=Value ...]", v => Edit(viewModel.NetworkConfig, v), Run("Done")),
                new Choice("SelectLan", null, null, Run("SelectLan")),
                new Choice("SelectGprs", null, null, Run("SelectGprs")),
                new Choice("Cancel", null, null, Run("Cancel")));
        }

        private Task<IPopup> ShowEditor(string title, object target, DialogClosedEventHandler closed, params string[] names)
        {
            return Show(title, Describe(target, names),
                new Choice("OK", "[Name=Value ...]", v => Edit(target, v), _ => closed?.Invoke(DialogResult.Ok)),
                Button("Cancel", DialogResult.Cancel, closed));
        }

        private Task<IPopup> Show(string title, string message, params Choice[] choices)
        {
            // Null choices are dropped, so optional buttons can be passed as null; the numbers
            // count the remaining choices only.
            var popup = new ConsolePopup(this, title, message, choices.Where(c => c != null).ToList());
            lock (_popups) _popups.Add(popup);
            Print(popup);
            return Task.FromResult<IPopup>(popup);
        }

        private void Print(ConsolePopup popup)
        {
            _output.WriteLine($"== {popup.Title ?? "Message"} ==");
            // An empty message or empty details print no line.
            foreach (var text in new[] { popup.Message, popup.Details?.Invoke() }.Where(t => !string.IsNullOrEmpty(t)))
                _output.WriteLine(text);
            // Printed 1-based, matching the numbers Answer accepts.
            _output.WriteLine(string.Join("  ", popup.Choices.Select((c, i) => $"[{i + 1}] {c.Label}{(c.Hint != null ? " " + c.Hint : "")}")));
        }

        private bool Close(ConsolePopup popup)
        {
            // False if the popup was already removed; callers use this so each popup is completed
            // only once.
            lock (_popups) return _popups.Remove(popup);
        }

        private static Choice Button(string label, DialogResult result, DialogClosedEventHandler closed) =>
            new Choice(label, null, null, _ => closed?.Invoke(result));

        private static IEnumerable<Choice> Items<T>(IEnumerable<T> items, Func<T, string> label, Action<T> picked) =>
            (items ?? Enumerable.Empty<T>()).Select(i => new Choice(label(i), null, null, _ => picked?.Invoke(i))).ToList();

        private static string[] Words(string value, int count)
        {
            // Returns all the words, which may be more than count, or null if there are fewer than
            // count.
            var words = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return words.Length >= count ? words : null;
        }

        private static string CheckPassword(PasswordInformation info, string password)
        {
            // Without password information, any non-empty password passes.
            if (string.IsNullOrEmpty(password) || info == null)
                return string.IsNullOrEmpty(password) ? "Enter the password" : null;
            // A MaxPasswordLength of 0 or less sets no upper limit.
            if (password.Length < info.MinPasswordLength || (info.MaxPasswordLength > 0 && password.Length > info.MaxPasswordLength))
                return $"The password has {info.MinPasswordLength} to {info.MaxPasswordLength} characters";
            return info.IsNumericPassword && !password.All(char.IsDigit) ? "The password has digits only" : null;
        }

        private static string SaveDocument(string fileName, byte[] content)
        {
            // Nothing is written when there is no content.
            if (content == null)
                return "(no document)";

            var path = AppData.PathOf(fileName);
            File.WriteAllBytes(path, content);
            return path;
        }

        private static string Describe(object target, params string[] names)
        {
            // Names that the target has no property for are skipped. Simple values are printed in
            // the invariant culture and all others as JSON.
            var values = names.Select(n => (Name: n, Property: target?.GetType().GetProperty(n)))
                .Where(p => p.Property != null)
                .Select(p => (p.Name, Value: p.Property.GetValue(target)))
                .Select(p => $"{p.Name} = {(p.Value == null ? "-" : p.Value is string || p.Value.GetType().IsPrimitive || p.Value is Enum || p.Value is TimeSpan || p.Value is DateTime ? Convert.ToString(p.Value, CultureInfo.InvariantCulture) : JsonConvert.SerializeObject(p.Value))}");
            return string.Join(Environment.NewLine, values);
        }

        /// <summary>
        /// Sets the values given as Name=Value (Name may be a path: LanConfig.IPAddress, WeekConfig.Monday; a value may be JSON).
        /// </summary>
        private static string Edit(object target, string assignments)
        {
            // Pairs are split at spaces, so a value (JSON included) can't contain a space. They
            // are applied in order, and the first error stops the loop with the earlier pairs
            // already applied.
            foreach (var assignment in (assignments ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Only the first '=' separates name and value, so a value may contain '='.
                var parts = assignment.Split('=', 2);
                if (parts.Length != 2)
                    return $"Write Name=Value, not {assignment}";

                try
                {
                    var path = parts[0].Split('.');
                    var owner = target;
                    for (var i = 0; i < path.Length; i++)
                    {
                        var last = i == path.Length - 1;
                        if (owner is IDictionary dictionary)
                        {
                            var types = owner.GetType().GetInterfaces().First(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IDictionary<,>)).GetGenericArguments();
                            // The key text is converted to the dictionary's key type. Reading a
                            // missing key on the way throws KeyNotFoundException, which becomes
                            // the error message.
                            var key = ToValue(path[i], types[0]);
                            if (last)
                                dictionary[key] = ToValue(parts[1], types[1]);
                            else
                                owner = dictionary[key];
                        }
                        else
                        {
                            // Names match case-insensitively. A null object along the path finds
                            // no property and is reported as not settable.
                            var property = owner?.GetType().GetProperty(path[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                            // Only the last segment needs a setter; the objects before it are
                            // changed in place.
                            if (property == null || (last && !property.CanWrite))
                                return $"{parts[0]} can not be set";
                            if (last)
                                property.SetValue(owner, ToValue(parts[1], property.PropertyType));
                            else
                                owner = property.GetValue(owner);
                        }
                    }
                }
                catch (Exception e) when (e is JsonException || e is FormatException || e is ArgumentException || e is KeyNotFoundException || e is InvalidCastException || e is OverflowException)
                {
                    return $"{assignment}: {e.Message}";
                }
            }

            return null;
        }

        /// <summary>The phone's time pickers offer times of the day in 15-minute steps only.</summary>
        private static string CheckTimes(PowerSavingConfig config) =>
            (config?.WeekConfig.Values.Append(config.DayConfig) ?? Enumerable.Empty<PowerSavingPeriod>()).SelectMany(p => new[] { p.StartTime, p.Duration })
                .All(t => t >= TimeSpan.Zero && t < TimeSpan.FromDays(1) && t.TotalMinutes % 15 == 0) ? null : "Give times of the day in 15-minute steps (00:00 to 23:45)";

        /// <summary>
        /// Text starting with { or [ is parsed as JSON; any other text is converted from a JSON
        /// string, so "false" can set a bool and "42" an int.
        /// </summary>
        private static object ToValue(string text, Type type) =>
            (text.StartsWith("{") || text.StartsWith("[") ? JToken.Parse(text) : new JValue(text)).ToObject(type);

        private class Choice
        {
            public Choice(string label, string hint, Func<string, string> check, Action<string> then)
            {
                Label = label;
                Hint = hint;
                Check = check;
                Then = then;
            }

            public string Label { get; }
            public string Hint { get; }
            public Func<string, string> Check { get; }
            public Action<string> Then { get; }
        }

        /// <summary>
        /// A single type serves as every popup kind the interface returns, whether dialog, sync or
        /// raw data.
        /// </summary>
        private class ConsolePopup : IDialogPopup, ISyncPopup, IRawDataPopup
        {
            private readonly PopupManager _manager;
            /// <summary>
            /// A sync popup closes itself with Ok when the sync finishes, unless DisableAutoHide
            /// was called.
            /// </summary>
            private bool _autoHide = true;

            public ConsolePopup(PopupManager manager, string title, string message, List<Choice> choices)
            {
                _manager = manager;
                Title = title;
                Message = message;
                Choices = choices;
            }

            public string Title { get; private set; }
            public string Message { get; private set; }
            public List<Choice> Choices { get; }
            public Func<string> Details { get; set; }
            public Action<DialogResult> Closed { get; set; }

            public void Complete(DialogResult result)
            {
                // Closed is called only if this call removed the popup, so a late timer or a
                // second close reports nothing.
                if (_manager.Close(this))
                    Closed?.Invoke(result);
            }

            public void SetTitleText(string value)
            {
                Title = value;
                // Changing the title or message prints the whole popup again, together with its
                // choices.
                _manager.Print(this);
            }

            public void SetMessageText(string value)
            {
                Message = value;
                _manager.Print(this);
            }

            public void FinishSyncProcess()
            {
                _manager._output.WriteLine("Synchronisation finished");
                _manager.Print(this);
                if (_autoHide)
                    Complete(DialogResult.Ok);
            }

            public void DisableAutoHide() => _autoHide = false;

            public void SetPercentage(int percentage) => _manager._output.WriteLine($"{Title}: {percentage}%");

            public void SetRawDataStatus(string message) => _manager._output.WriteLine($"{Title}: {message}");

            public void CloseRawDataPopup() => Complete(DialogResult.Ok);
        }
    }
}
