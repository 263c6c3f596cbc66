using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// A custom delegate is needed because Func cannot declare an out parameter for the error
    /// message.
    /// </summary>
    public delegate bool PowerSavingConfigValidator(PowerSavingConfig config, out string errorMessage);

    public interface IPopupManager
    {
        /// <summary>
        /// Four positional arguments (string, bool, bool, callback) resolve to this overload,
        /// because it needs no default values. So the second bool is read as isError. To reach the
        /// auto-hide overload below, pass its fifth argument or name customAutoHideEnabled. With
        /// auto-hide on, that overload passes no title and ignores isCancelable and isError. As a
        /// default interface member, implementers inherit it unchanged.
        /// </summary>
        Task<IPopup> ShowMessageAsync(string message, bool isError = false, bool isCancelable = true, DialogClosedEventHandler dialogClosedCallback = null);

        /// <summary>A message that hides itself after a while (customAutoHideEnabled) as ShowMessageAndAutoHideAsync does, else the message above.</summary>
        Task<IPopup> ShowMessageAsync(string message, bool customAutoHideEnabled, bool isCancelable, DialogClosedEventHandler dialogClosedCallback, bool isError = false) =>
            customAutoHideEnabled ? ShowMessageAndAutoHideAsync(null, message, dialogClosedCallback) : ShowMessageAsync(message, isError, isCancelable, dialogClosedCallback);

        Task<IPopup> ShowMessageAsync(string title, string message, string cancelText = null, string confirmText = null,
            DialogClosedEventHandler dialogClosedCallback = null, bool dismissable = true, bool cancelable = true);

        /// <summary>
        /// Adds neutralText, and has no default for the callback, unlike the overload above.
        /// </summary>
        Task<IPopup> ShowMessageAsync(string title, string message, string cancelText, string neutralText, string confirmText,
            DialogClosedEventHandler dialogClosedCallback, bool dismissable = true, bool cancelable = true);

        Task<IPopup> ShowMessageAndAutoHideAsync(string title = null, string message = null, DialogClosedEventHandler onClosed = null, TimeSpan? autoClosingTimeout = null);

        Task ShowProgressAsync(string message = null);

        Task HideProgressAsync();

        bool IsProgressShown();

        Task HidePopupAsync(IPopup popup);

        Task HideAllPopupsAsync();

        Task ShowLanguageSelectorPopupAsync(IEnumerable<IMenuItemModel> languages, IMenuItemModel selectedLanguage, Action<IMenuItemModel> languageSelected);

        Task ShowChinaLawPopupAsync(DialogClosedEventHandler dialogClosedCallback);

        Task ShowUserAgreementAsync(byte[] eulaPdf, DialogClosedEventHandler dialogClosedCallback);

        Task<ISyncPopup> ShowSyncPopupAsync(IEnumerable<ISyncPopupItemModel> items, DialogClosedEventHandler dialogClosedCallback);

        Task<IRawDataPopup> ShowRetrieveRawDataPopupAsync(DialogClosedEventHandler dialogClosedCallback);

        Task ShowEnterPasswordPopupAsync(PasswordInformation passwordInformation, Action<DialogResult, string> dialogClosedCallback);

        Task ShowChangePasswordPopupAsync(Func<string, string, string, bool> validateInputs, PasswordInformation passwordInformation,
            Action<DialogResult, string, string> dialogClosedCallback);

        Task ShowDeleteAssetPopupAsync(string assetName, bool isFactoryResetSupported, IEnumerable<IMenuItemModel> deleteReasons,
            Action<DialogResult, string, int?, bool> dialogClosedCallback);

        Task ShowRunningStatePopupAsync(string title, string description, double? threshold, string unitSymbol,
            Func<double, bool> validateThreshold, Action<DialogResult, string> dialogClosedCallback);

        Task ShowSetAccelerometerRangePopupAsync(SensorConfigData sensorConfig, DialogClosedEventHandler dialogClosedCallback);

        Task ShowSetMeasurementIntervalPopupAsync(SensorConfigData sensorConfig, DialogClosedEventHandler dialogClosedCallback);

        Task<IPopup> ShowPowerSavingConfigPopupAsync(PowerSavingConfig powerSavingConfig, PowerSavingConfigValidator validateConfig,
            Action<DialogResult, PowerSavingConfig> dialogClosedCallback);

        Task ShowPowerSavingWeekDetailsAsync(PowerSavingWeekConfig weekSchedule, bool readOnly = true, EventHandler btnBottomClick = null, Action popupCloseAction = null);

        Task ShowPlantMapPopupAsync(PlantWithHealthResponse plant, IEnumerable<AssetWithHealthResponse> plantAssets, Action<int> assetSelected);

        Task ShowChangeOperatingModePopupAsync(IEnumerable<OperatingModeItem> supportedModes, OperatingModeItem currentMode,
            Action<DialogResult, OperatingModeItem> dialogClosedCallback);

        Task<IPopup> ShowWirelessHartPopupAsync(WirelessHartSettings settings, DialogClosedEventHandler dialogClosedCallback);

        Task ShowSensorCalibratedDataPopupAsync(SensorCalibratedData calibratedData, float minCurrent, DialogClosedEventHandler dialogClosedCallback);

        Task<IPopup> ShowHandHeldMoreInfoPopupAsync(string title, string description, string note, string continueDescription);

        Task ShowAssetCardIconInfoPopupAsync(AssetExtendedResponse asset);

        Task ShowEventClosingReasonPopupAsync(IEnumerable<IMenuItemModel> closingReasons, Action<DialogResult, EventClosingReason, string> dialogClosedCallback);

        Task ShowSelectConfigProfilePopupAsync(IEnumerable<ConfigurationProfile> configProfiles, Action<DialogResult, ConfigurationProfile> dialogClosedCallback);

        Task ShowBroadcastNotificationPopupAsync(byte[] pdfData, DialogClosedEventHandler dialogClosedCallback);

        Task ShowChooseSubscriptionAsync(SensorSubscriptionDetailsResponse oldSubscription, SensorSubscriptionDetailsResponse newSubscription,
            Action<DialogResult, bool> dialogClosedCallback);

        Task ShowSetNetworkConfigPopupAsync(Action<DialogResult, NetworkConfiguration> dialogClosedCallback);
    }
}
