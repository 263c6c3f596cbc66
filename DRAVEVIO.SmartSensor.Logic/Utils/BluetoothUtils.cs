/*
 * Gates Bluetooth Low Energy operations on the radio, and on non-iOS platforms also on location,
 * being usable, prompting the user to switch them on. InvokeBleOperationAsync calls
 * PrepareBluetoothAsync, which checks location and then polls CheckAndActivateBluetoothAsync until
 * the state leaves Starting or five seconds pass. The static _cachedState is shared between calls
 * and carries the Starting state set by the enable dialog into later polls. Errors go to an
 * optional callback and, when showMessages is true, to a popup.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using Xamarin.Forms;


namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class BluetoothUtils
    {
        public enum BluetoothState
        {
            On,
            Off,
            Starting // turning on, give some time
        }

        #region Private members

        private static readonly IPlatformFeatures _platformFeatures = DependencyManager.Resolve<IPlatformFeatures>();
        private static readonly IPopupManager _popup = DependencyManager.Resolve<IPopupManager>();
        private static readonly ILocalization _localization = DependencyManager.Resolve<ILocalization>();
        
        /// <summary>
        /// Shared by all calls and initially Off. It is set to Starting after an accepted enable
        /// request and reset to Off when preparation fails.
        /// </summary>
        private static BluetoothState _cachedState = BluetoothState.Off;

        #endregion Private members
        
        /// <summary>
        /// Returns true only after operation has run. Returns false when Bluetooth cannot be made
        /// ready or when sensorRange is OutOfRange. The error callback fires before the popup, and
        /// it fires even when showMessages is false. Exceptions thrown by operation itself
        /// propagate to the caller.
        /// </summary>
        public static async Task<bool> InvokeBleOperationAsync(Func<Task> operation, Action<string> errorCallback = null, SensorRange sensorRange = SensorRange.Connected, bool showMessages = true)
        {
            if (await PrepareBluetoothAsync(showMessages) == BluetoothState.On)
            {
                // Check if in range before
                if (sensorRange != SensorRange.OutOfRange)
                {
                    await operation();
                    return true;
                }
                else
                {
                    var error = _localization.GetString("Text_RangeError");
                    errorCallback?.Invoke(error);
                    if (showMessages)
                        await _popup.ShowMessageAsync(error);
                }
            }
            else
            {
                var error = _localization.GetString("Text_BluetoothError");
                errorCallback?.Invoke(error);
                if (showMessages)
                    await _popup.ShowMessageAsync(error);
            }
            return false;
        }

        public static async Task<BluetoothState> PrepareBluetoothAsync(bool showMessages = true)
        {
            // Check location first
            bool isLocationEnabled = await CheckAndActivateLocationAsync(showMessages);
            if (!isLocationEnabled)
                return BluetoothState.Off;
                       
            // Any exception in the polling task, including the cancellation after the timeout,
            // lands in the catch, which also resets the shared state to Off.
            try
            {
                var cs = new System.Threading.CancellationTokenSource();
                var isTimeOutSet = false;

                return await Task.Run(async () =>
                {
                    BluetoothState state;

                    // Try to activate Bluetooth
                    do
                    {
                        state = await CheckAndActivateBluetoothAsync(showMessages);

                        // Wait for Bluetooth to actually be in operative state
                        if (state == BluetoothState.Starting)
                        {
                            // The timer is armed on the first Starting result only, so the five
                            // seconds count from that point rather than restarting on each pass.
                            // At 100 ms per pass, that allows roughly 50 checks.
                            if (!isTimeOutSet)
                            {
                                isTimeOutSet = true;
                                cs.CancelAfter(TimeSpan.FromSeconds(5)); // wait 5 seconds for Bluetooth to turn on
                            }
                            await Task.Delay(100);
                            // Once the deadline passes, this throws OperationCanceledException,
                            // which the catch turns into Off, so a radio that never reports active
                            // ends as Off.
                            cs.Token.ThrowIfCancellationRequested();
                        }
                    }
                    while (state == BluetoothState.Starting);

                    return state;

                }, cs.Token);
            }
            catch
            {
                return _cachedState = BluetoothState.Off;
            }
        }
        #region Private methods

        private static async Task<BluetoothState> CheckAndActivateBluetoothAsync(bool showMessages)
        {
            // Starting is sticky: if the last state was Starting and the radio is still inactive,
            // the state stays Starting rather than Off, so no second dialog is shown while the
            // radio powers up.
            if (_cachedState == BluetoothState.Starting)
                _cachedState = _platformFeatures.IsBluetoothActive() ? BluetoothState.On : BluetoothState.Starting;
            else
                _cachedState = _platformFeatures.IsBluetoothActive() ? BluetoothState.On : BluetoothState.Off;

            // With two bools, & gives the same result as &&. The dialog runs only when the radio
            // is off and messages are allowed; a silent call simply returns Off.
            if (_cachedState == BluetoothState.Off & showMessages)
            {
                var completionSource = new TaskCompletionSource<bool>();

                // Only Android gets a Cancel button; on other platforms cancelText is null.
                string cancelText = Device.RuntimePlatform == Device.Android ? _localization.GetString("Button_Cancel") : null;
                string confirmText = _localization.GetString("Button_OK");

                // Prompt user with a dialog asking him to enable Bluetooth
                await _popup.ShowMessageAsync(
                    _localization.GetString("Title_BluetoothOff"),
                    _localization.GetString("Text_BluetoothOff"),
                    cancelText, confirmText,
                    result =>
                    {
                        if (result == DialogResult.Ok)
                        {
                            // If the platform accepts the request, the state becomes Starting and
                            // the caller's loop polls until the radio reports active. A refused
                            // request or a Cancel leaves the state Off.
                            if (_platformFeatures.ActivateBluetooth())
                            {
                                // Wait first before checking if Bluetooth is on
                                _cachedState = BluetoothState.Starting;
                            }
                        }
                        completionSource.TrySetResult(true);
                    }
                );
                // Waits for the dialog callback itself, not just for the popup call to return, so
                // _cachedState is read only after the callback has updated it.
                await completionSource.Task;
            }
            return _cachedState;
        }

        // According to documentation (Android and iOS), the location services must be on to actually start scanning.
        private static async Task<bool> CheckAndActivateLocationAsync(bool showMessages)
        {
            // NOTE: Location is not needed on iOS
            if (Device.RuntimePlatform == Device.iOS)
                return true;

            // Without location permission the result is false and no prompt is shown.
            if (await PermissionUtils.CheckPermissionAsync(PermissionType.Location))
            {
                bool isLocationEnabled = _platformFeatures.IsLocationActive();

                // Prompt user to allow Location on
                if (!isLocationEnabled && showMessages)
                {
                    var completionSource = new TaskCompletionSource<bool>();

                    await _popup.ShowMessageAsync(
                        _localization.GetString("Title_LocationOff"),
                        _localization.GetString("Text_LocationOff"),
                        _localization.GetString("Button_Cancel"),
                        _localization.GetString("Button_Ok"),
                        result =>
                        {
                            if (result == DialogResult.Ok)
                            {
                                _platformFeatures.ActivateLocation();
                            }
                            completionSource.TrySetResult(true);
                        }
                    );
                    await completionSource.Task;
                }
                // Returns the value read before the prompt. Even if the user accepts and location
                // is switched on, this call still reports false and PrepareBluetoothAsync returns
                // Off; a later call sees location as enabled.
                return isLocationEnabled;
            }
            return false;
        }

        #endregion Private methods
    }
}
