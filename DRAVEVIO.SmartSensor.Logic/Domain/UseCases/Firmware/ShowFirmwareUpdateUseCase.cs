/*
 * Decides whether to prompt for a sensor firmware update and leads the user from that prompt to
 * the firmware update page. ExecuteAsync checks the asset's FirmwareUpdate data and a reminder
 * timestamp in local storage. It then shows a dialog whose texts depend on whether the update is
 * enforced and whether the user asked for it. Confirming leads to UpdateFirmwareAsync, which shows
 * a second warning dialog inside BluetoothUtils.InvokeBleOperationAsync and navigates to
 * IFirmwareUpdatePage. Declining an automatic prompt stores a timestamp one day ahead. Parameter
 * and callback are kept in fields for the dialog handlers and the page-finish callback.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware
{
    public class ShowFirmwareUpdateUseCase : IUseCase<ShowFirmwareUpdateUseCase.Parameter, ShowFirmwareUpdateUseCase.ICallback>
    {
        /// <summary>
        /// Local storage key for the DateTime until which automatic prompts are suppressed.
        /// </summary>
        private const string UserFirmwareUpdatePostponeTimestampKey = "UserFirmwareUpdatePostponeTimestamp";

        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly ILocalStorage _localStorage;

        private Parameter _parameter;
        private ICallback _callback;

        public ShowFirmwareUpdateUseCase(INavigationManager navigation, IPopupManager popup, ILocalization localization, ILocalStorage localStorage)
        {
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
            _localStorage = localStorage;
        }

        /// <summary>
        /// Shows the firmware update prompt to the user.
        /// </summary>
        /// <param name="parameter">The asset and whether the user requested the prompt.</param>
        /// <param name="callback">Callback notified when the firmware update finishes (can be null)</param>
        public async Task ExecuteAsync(Parameter parameter, ICallback callback)
        {
            _parameter = parameter;
            _callback = callback;

            var isUserDemanded = _parameter.IsUserDemanded;

            // Asset must be an AssetSensorResponse at runtime, or the cast throws. A user-demanded
            // prompt ignores the postponement, while an automatic one needs the stored time to be
            // in the past. Without an available update, no dialog is shown in either case.
            if (((AssetSensorResponse)_parameter.Asset).FirmwareUpdate?.UpdateAvailable == true && (isUserDemanded || !IsFirmwareUpdateNotificationPostponed()))
            {
                await ShowFirmwareUpdatePopupAsync(isUserDemanded, ((AssetSensorResponse)_parameter.Asset).FirmwareUpdate.UpdateEnforced);
            }
        }

        public void Stop()
        {
        }

        private async Task ShowFirmwareUpdatePopupAsync(bool isUserDemanded, bool isCritical)
        {
            // The title goes by priority: critical, then user-demanded, then plain. For example,
            // an enforced update that the user asked for still gets the critical title, but its
            // negative button reads Cancel instead of Remind me later.
            await _popup.ShowMessageAsync(isCritical ? _localization.GetString("Title_CriticalFirmwareUpdateAvailable") :
                isUserDemanded ? _localization.GetString("Title_FirmwareUpdateNotes") : _localization.GetString("Title_FirmwareUpdateAvailable"),
                isCritical ? _localization.GetString("Text_CriticalFirmwareUpdateAvailable") : _localization.GetString("Text_FirmwareUpdateAvailable"),
                isUserDemanded ? _localization.GetString("Button_Cancel") : _localization.GetString("Button_RemindMeLater"),
                _localization.GetString("Button_UpdateSensorFirmware"),
                new DialogClosedEventHandler(async result =>
                {
                    if (result == DialogResult.Ok)
                    {
                        // Update button. Continue with the update
                        await UpdateFirmwareAsync();
                    }
                    else
                    {
                        // Cancel button. Remind Later
                        if (!isUserDemanded)
                            PostponeFirmwareUpdateNotification();
                    }
                }));
        }

        private async Task UpdateFirmwareAsync()
        {
            await _popup.ShowProgressAsync();
            // The warning dialog is shown only from inside the BLE operation, which is given the
            // asset's SensorRange.
            await BluetoothUtils.InvokeBleOperationAsync(async () =>
            {
                await _popup.ShowMessageAsync(
                _localization.GetString("Text_Attention"),
                _localization.GetString("FirmwareUpdate_WarningMessage"),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Text_Proceed"),
                new DialogClosedEventHandler(async result =>
                {
                    if (result == DialogResult.Ok)
                    {
                        // Update button. Continue with the update
                        var parameters = new FirmwareUpdateViewModel.Parameters { Asset = _parameter.Asset };
                        // The page's finish callback ignores the returned data and only notifies
                        // _callback.
                        await _navigation.GoPageAsync<IFirmwareUpdatePage>(parameters, data => OnFirmwareUpdateFinish());
                    }
                }));
            }, sensorRange: _parameter.Asset.SensorRange);
            // Hidden once the BLE operation call returns. The dialog handlers inside it may finish
            // later.
            await _popup.HideProgressAsync();
        }

        private void OnFirmwareUpdateFinish()
        {
            _callback?.OnFirmwareUpdateDone();
        }

        /// <summary>
        /// Returns true, during the period when the user has requested to receive the firmware update reminder later.
        /// </summary>
        private bool IsFirmwareUpdateNotificationPostponed()
        {
            var firmwareUpdatePostponeTimestamp = _localStorage.GetData<DateTime>(UserFirmwareUpdatePostponeTimestampKey);
            // The comparison is strict. A stored time of 09:00 tomorrow suppresses automatic
            // prompts until then, and from that instant they show again.
            return firmwareUpdatePostponeTimestamp > DateTime.Now;
        }

        /// <summary>
        /// Remind the user about the firmware update later.
        /// </summary>
        private void PostponeFirmwareUpdateNotification()
        {
            // Choosing remind later at 14:00 suppresses automatic prompts until 14:00 the next
            // day.
            _localStorage.PutData(UserFirmwareUpdatePostponeTimestampKey, DateTime.Now.AddDays(1));
        }

        #region SubClasses
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            /// <summary>
            /// True when the user asked for the prompt. This bypasses the postponement and changes
            /// the dialog's title and negative button.
            /// </summary>
            public bool IsUserDemanded { get; set; }
        }

        public interface ICallback
        {
            void OnFirmwareUpdateDone();
        }
        #endregion

    }
}
