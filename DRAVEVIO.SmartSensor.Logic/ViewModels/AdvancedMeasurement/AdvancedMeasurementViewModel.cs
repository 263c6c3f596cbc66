/*
 * Drives a guided, step-by-step measurement with a hand-held sensor for one asset. The page starts
 * at the TurnOnDevice step, and the first Continue opens a sensor scan limited to hand-held
 * devices. A chosen device starts AdvancedMeasurementUseCase with this view model as its callback.
 * Later Continue presses show a progress popup and ask the use case for the next step. The use
 * case answers through the ICallback methods, which swap the title, instruction video, button
 * visibility and error flags and hide the progress and more-info popups, and leaving the page
 * stops the use case.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.AdvancedMeasurement
{
    public class AdvancedMeasurementViewModel : PageBaseViewModel, AdvancedMeasurementUseCase.ICallback
    {
        private readonly AdvancedMeasurementUseCase _advancedMeasurementUseCase;
        /// <summary>
        /// Set in OnCreate from the navigation data; StartSensorSelection and
        /// StartAdvancedMeasurement read its Asset, so the page must be opened with
        /// AdvancedMeasurementParameters.
        /// </summary>
        private AdvancedMeasurementParameters _parameters;
        /// <summary>
        /// The device chosen on the scan page; its Name and SensorTypeKey identify the sensor to
        /// the use case.
        /// </summary>
        private DeviceModel _sensor;

        /// <summary>
        /// Last more-info popup opened; the state-change and error callbacks close it so it does
        /// not keep describing a step that has ended.
        /// </summary>
        private IPopup _moreInfoPopup;

        public AdvancedMeasurementViewModel(AdvancedMeasurementUseCase advancedMeasurementUseCase)
        {
            _advancedMeasurementUseCase = advancedMeasurementUseCase;
            ShowContinue = true;
            ShowContinuousTemperature = false;
            // Steps the page can show; OnMeasurementStateChanged ignores any reported state not in
            // this list, leaving the current step on screen.
            States = new List<ShowOffState>() { ShowOffState.TurnOnDevice, ShowOffState.RemoveActiveCouplingM1, ShowOffState.RemoveActiveCouplingM2, ShowOffState.PlaceLaserOnShaft, ShowOffState.PlaceLaserBeanNDE, ShowOffState.PlaceLaserBeamDE, ShowOffState.AssemblyM1M2, ShowOffState.BlinkingLEDs };
            VideoSource = GetVideoSource(ShowOffState.TurnOnDevice);
            // Goes through the CurrentErrorState setter, so HasFatalError and HasErrorDescription
            // are computed from the start value too.
            CurrentErrorState = ErrorState.ZeroError;

            // Registered under the keys "MoreInfo" and "Continue", the method names without the
            // Cmd prefix.
            CreateCommand(CmdMoreInfo);
            CreateCommand(CmdContinue);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // Null when the navigation data is some other type.
            _parameters = navigationData as AdvancedMeasurementParameters;
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            // Stops the use case when the page goes away, whether or not a sensor was ever chosen.
            _advancedMeasurementUseCase.Stop();
        }

        public override async void OnBackRequested()
        {
            // On the first step the page closes at once; from any later step the user must confirm
            // aborting, and only an Ok result reaches the base back navigation.
            if (State == ShowOffState.TurnOnDevice)
            {
                base.OnBackRequested();
                return;
            }

            await Popup.ShowMessageAsync(
                title: null,
                message: Localization.GetString("Dialog_Add_Asset_Abort"),
                cancelText: Localization.GetString("Button_No"),
                confirmText: Localization.GetString("Button_Yes"),
                dialogClosedCallback: dialogResult =>
                {
                    if (dialogResult == DialogResult.Ok)
                        base.OnBackRequested();
                });
        }

        private async void CmdContinue()
        {
            // Hidden again by OnMeasurementStateChanged, OnMeasurementErrorState or
            // OnMeasurementWarningState.
            await Popup.ShowProgressAsync();

            // ExecuteAsync has not been called yet on the first step, so Continue opens sensor
            // selection there; on later steps it asks the use case to advance.
            if (State == ShowOffState.TurnOnDevice)
                StartSensorSelection();
            else
                _advancedMeasurementUseCase.GoNextState();
        }
        private async void CmdMoreInfo()
        {
            // The enum name picks the localization keys, e.g. State PlaceLaserOnShaft reads
            // "AdvancedMeasurement_PopupTitle_PlaceLaserOnShaft" and the matching StateDescr,
            // StateNote and ContinueDescr texts.
            var stateStr = System.Enum.GetName(typeof(ShowOffState), State);
            _moreInfoPopup = await Popup.ShowHandHeldMoreInfoPopupAsync(
                Localization.GetString($"AdvancedMeasurement_PopupTitle_{stateStr}"),
                Localization.GetString($"AdvancedMeasurement_StateDescr_{stateStr}"),
                Localization.GetString($"AdvancedMeasurement_StateNote_{stateStr}"),
                Localization.GetString($"AdvancedMeasurement_ContinueDescr_{stateStr}"));
        }

        private async void StartSensorSelection()
        {
            // The scan page is filtered to hand-held sensors and hands its result back to
            // OnSensorSelectionDone.
            await Navigation.GoPageAsync<ISensorScanPage>(new ScanSensorParameters()
            {
                AssetCurrent = _parameters.Asset,
                Title = Localization.GetString("Text_SelectHandheldDevice"),
                FilterBySensorTypes = new[] { SensorType.HandHeld },
                Scenario = ScanSensorScenario.AdvancedMeasurement
            }, OnSensorSelectionDone);
        }

        private void OnSensorSelectionDone(object result)
        {
            // A result that is not ScanSensorParameters or carries no device leaves _sensor null,
            // and nothing is started.
            _sensor = (result as ScanSensorParameters)?.SelectedDeviceResult;
            if (_sensor != null)
            {
                StartAdvancedMeasurement();
            }
        }

        private async void StartAdvancedMeasurement()
        {
            // Passes this view model as the callback, so all progress comes back through the
            // ICallback methods below; ShowPopups is false and the connection closes
            // automatically.
            await _advancedMeasurementUseCase.ExecuteAsync(new AdvancedMeasurementUseCase.Parameter()
            {
                Asset = _parameters.Asset,
                WithoutAsset = new SensorInformation()
                {
                    DeviceID = _sensor.Name,
                    SensorTypeKey = _sensor.SensorTypeKey
                },
                AutoConnectionClose = true,
                ShowPopups = false
            }, this);
        }

        void AdvancedMeasurementUseCase.ICallback.OnMeasurementStateChanged(ShowOffState state)
        {
            // Each step report clears any earlier error.
            CurrentErrorState = ErrorState.ZeroError;
            var stateStr = System.Enum.GetName(typeof(ShowOffState), state);
            // A state outside States changes nothing here, and the popups stay as they are.
            if (States.Contains(state))
            {
                State = state;
                // Uses the same title key as the more-info popup for this step.
                Title = Localization.GetString($"AdvancedMeasurement_PopupTitle_{stateStr}");
                VideoSource = GetVideoSource(state);
                ShowContinue = GetShowContinue(state);
                ShowContinuousTemperature = GetShowTemperature(state);
                if (_moreInfoPopup != null)
                    Popup.HidePopupAsync(_moreInfoPopup);
                Popup.HideProgressAsync();
            }
        }
        void AdvancedMeasurementUseCase.ICallback.OnMeasurementErrorState(ErrorState error)
        {
            // Step, title and video stay as they were; only the error state and its derived flags
            // change.
            CurrentErrorState = error;
            if (_moreInfoPopup != null)
                Popup.HidePopupAsync(_moreInfoPopup);
            Popup.HideProgressAsync();
        }
        void AdvancedMeasurementUseCase.ICallback.OnMeasurementWarningState(WarningCode warning)
        {
            CurrentErrorState = ErrorState.ZeroError;
            Popup.HideProgressAsync();
            // The text key comes from the warning's enum name, the message hides itself after
            // three seconds, and the error state is reset as on a step change.
            Popup.ShowMessageAndAutoHideAsync(Localization.GetString("Text_Warning"), Localization.GetString($"AdvancedMeasurement_WarningDescr_{warning}"), null, TimeSpan.FromSeconds(3));
        }

        void AdvancedMeasurementUseCase.ICallback.OnMeasurementTemperatureRead(ObjectTemperature temperature)
        {
            // Stored on every reading; ShowContinuousTemperature is true only in the
            // PlaceLaserBeanNDE and PlaceLaserBeamDE steps.
            Temperature = temperature.Temperature;
        }
        void AdvancedMeasurementUseCase.ICallback.OnMeasurementBatteryPercentageRead(byte batteryPercentage)
        {
            // Buckets the percentage: 50 and above is BatteryGood, 20 to 49 BatteryLow, below 20
            // BatteryBad; e.g. 35 fails the first test and passes the second, giving BatteryLow.
            if (batteryPercentage >= 50)
                CumulativeBattery = BatteryLevel.BatteryGood;
            else if (batteryPercentage < 50 && batteryPercentage >= 20)
                CumulativeBattery = BatteryLevel.BatteryLow;
            else
                CumulativeBattery = BatteryLevel.BatteryBad;
        }

        void AdvancedMeasurementUseCase.ICallback.OnMeasurementSuccess(HandHeldMeasurement measurement)
        {
            // The measurement object is not used here; the confirmation cannot be cancelled, hides
            // itself, and closing it navigates back.
            Popup.ShowMessageAsync(Localization.GetString("Text_MeasurementsAdded"), customAutoHideEnabled: true, isCancelable: false, dialogClosedCallback: r => Navigation.GoBackAsync());
        }
        void AdvancedMeasurementUseCase.ICallback.OnMeasurementFail(string message)
        {
            // Shows the use case's message, or the common error text when it is null, and goes
            // back once the dialog closes.
            Popup.ShowMessageAsync(Localization.GetString("Text_Error"), message ?? Localization.GetString("Error_Common"), dialogClosedCallback: r => Navigation.GoBackAsync());
        }

        private bool GetShowContinue(ShowOffState state)
        {
            // Continue is hidden only in PlaceLaserOnShaft and BlinkingLEDs; every other state
            // shows it.
            switch (state)
            {
                case ShowOffState.PlaceLaserOnShaft:
                case ShowOffState.BlinkingLEDs:
                    return false;
                default:
                    return true;
            }
        }
        private bool GetShowTemperature(ShowOffState state)
        {
            // The live temperature is shown only during the two laser-beam placement steps.
            switch (state)
            {
                case ShowOffState.PlaceLaserBeanNDE:
                case ShowOffState.PlaceLaserBeamDE:
                    return true;

                default:
                    return false;
            }
        }
        private string GetVideoSource(ShowOffState state)
        {
            // Builds embedded resource names under this prefix, e.g. PlaceLaserBeamDE gives
            // "Resources.Videos.AdvancedMeasurement.laser_DE.mp4"; a state without a video gets an
            // empty string.
            var videoPath = "Resources.Videos.AdvancedMeasurement";
            switch (state)
            {
                case ShowOffState.TurnOnDevice:
                    return $"{videoPath}.turn_on_device.mp4";
                case ShowOffState.RemoveActiveCouplingM1:
                    return $"{videoPath}.ac_remove_m1.mp4";
                case ShowOffState.RemoveActiveCouplingM2:
                    return $"{videoPath}.ac_remove_m2.mp4";
                case ShowOffState.PlaceLaserOnShaft:
                    return $"{videoPath}.laser_shaft.mp4";
                case ShowOffState.PlaceLaserBeanNDE:
                    return $"{videoPath}.laser_NDE.mp4";
                case ShowOffState.PlaceLaserBeamDE:
                    return $"{videoPath}.laser_DE.mp4";
                case ShowOffState.AssemblyM1M2:
                    return $"{videoPath}.assembly_m1_m2.mp4";
                case ShowOffState.BlinkingLEDs:
                    return $"{videoPath}.blinking_leds.mp4";
                default:
                    return string.Empty;
            }
        }

        private void SetHasFatalError(ErrorState errorState)
        {
            // Fatal covers error values 128 to 130 and 143 upward; e.g. 129 and 150 are fatal, 135
            // is not.
            var isPLCOrSTREvent = (((int)errorState >= 128 && (int)errorState <= 130) || (int)errorState >= 143);
            HasFatalError = isPLCOrSTREvent;
        }
        private void SetHasErrorDescription(ErrorState errorState)
        {
            // Descriptions cover 128 to 142, so 129 sets both flags, 135 only this one, and 143
            // only HasFatalError.
            HasErrorDescription = ((int)errorState >= 128 && (int)errorState <= 142);
        }

        #region Bindable props

        public string Title
        {
            get => Get<string>();
            set => Set(value);
        }
        public List<ShowOffState> States
        {
            get => Get<List<ShowOffState>>();
            set => Set(value);
        }
        public ShowOffState State
        {
            get => Get<ShowOffState>();
            set => Set(value);
        }

        public bool ShowContinuousTemperature
        {
            get => Get<bool>();
            set => Set(value);
        }
        public string VideoSource
        {
            get => Get<string>();
            set => Set(value);
        }
        public float Temperature
        {
            get => Get<float>();
            set => Set(value);
        }
        /// <summary>
        /// Coarse bucket from OnMeasurementBatteryPercentageRead, not the raw percentage.
        /// </summary>
        public BatteryLevel CumulativeBattery
        {
            get => Get<BatteryLevel>();
            set => Set(value);
        }
        public bool ShowContinue
        {
            get => Get<bool>();
            set => Set(value);
        }
        public ErrorState CurrentErrorState
        {
            get => Get<ErrorState>();
            // Every assignment, including those in the constructor and callbacks, recomputes
            // HasFatalError and HasErrorDescription before the value itself is stored.
            set
            {
                SetHasFatalError(value);
                SetHasErrorDescription(value);
                Set(value);
            }
        }
        public bool HasFatalError
        {
            get => Get<bool>();
            set => Set(value);
        }
        public bool HasErrorDescription
        {
            get => Get<bool>();
            set => Set(value);
        }

        #endregion
    }

    /// <summary>
    /// Navigation data for this page; LaserWarningViewModel fills it with the asset it received.
    /// </summary>
    public class AdvancedMeasurementParameters
    {
        public AssetExtendedResponse Asset { get; set; }
    }
}
