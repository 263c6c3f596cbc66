/*
 * Resets a sensor to factory state in three steps run by a Flow: the user confirms, the sensor's
 * data is reset, then the sensor is scanned for and reconnected after it reboots. Each step method
 * only starts work and returns, and the flow moves on only when a popup result or a nested use
 * case callback calls _flow.Next or _flow.Fail. A failure in either nested use case opens a retry
 * dialog bound to the same flow. When the flow ends, the progress popup is hidden and the optional
 * caller callback is told the outcome.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    using System;
    using System.Threading.Tasks;

    using Contracts;
    using Core;

    using Common.DataModels.Models;

    using Common.Utils.Flow;

    using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;

    using Utils;

    /// <summary>
    /// Implements both nested use case callbacks so that it can pass itself to them and turn their
    /// results into flow steps.
    /// </summary>
    public class ResetSensorForCommissioningUseCase : IUseCase<ResetSensorForCommissioningUseCase.Parameters, ResetSensorForCommissioningUseCase.ICallback>,
        ResetSensorDataUseCase.ICallback, ScanAndConnectSensorUseCase.ICallback
    {
        private readonly ILocalization _localization;
        private readonly IPopupManager _popup;
        private readonly ResetSensorDataUseCase _resetSensorDataUseCase;
        private readonly ScanAndConnectSensorUseCase _scanAndConnectSensorUseCase;

        /// <summary>
        /// Shared by the step methods and the callbacks; ExecuteAsync replaces it, along with
        /// _parameters and _callback, so overlapping runs on one instance would overwrite each
        /// other.
        /// </summary>
        private Flow _flow;
        private Parameters _parameters;

        private ICallback _callback;

        public ResetSensorForCommissioningUseCase(ILocalization localization, IPopupManager popup,
            ResetSensorDataUseCase resetSensorDataUseCase, ScanAndConnectSensorUseCase scanAndConnectSensorUseCase)
        {
            _localization = localization;
            _popup = popup;
            _resetSensorDataUseCase = resetSensorDataUseCase;
            _scanAndConnectSensorUseCase = scanAndConnectSensorUseCase;
        }

        /// <summary>
        /// The returned task is already complete when the flow starts, so callers learn the result
        /// only through the callback, which may be null.
        /// </summary>
        public Task ExecuteAsync(Parameters input, ICallback callback = null)
        {
            _parameters = input;
            _callback = callback;

            _flow = Flow.CreateFlow(
                FlowTask.New(ShowResetSensorPopup),
                FlowTask.New(ResetSensor),
                FlowTask.New(WaitForRebooting)
            );

            _flow.Start(OnSuccess, OnFail);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Only the nested use cases are stopped; _flow itself is not stopped here.
        /// </summary>
        public void Stop()
        {
            _resetSensorDataUseCase.Stop();
            _scanAndConnectSensorUseCase.Stop();
        }

        /// <summary>
        /// Support is decided by the reset use case for a factory reset with this sensor type and
        /// firmware version.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return await _resetSensorDataUseCase.IsSupportedAsync(sensorTypeKey, ResetType.FactoryReset, firmwareVersion);
        }

        private async void ShowResetSensorPopup()
        {
            await _popup.ShowMessageAsync(
                _localization.GetString("Title_SensorReset_Popup"),
                _localization.GetString("Text_SensorReset_Popup"),
                _localization.GetString("Text_Cancel"),
                _localization.GetString("Text_Proceed"),
                dialogResult =>
                {
                    // Only Ok advances to the reset step; any other dialog result, such as cancel,
                    // fails the whole flow.
                    if (dialogResult == DialogResult.Ok)
                        _flow.Next();
                    else
                        _flow.Fail();
                });
        }

        private async void ResetSensor()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_ResettingSensor"));

            // Nested popups are turned off because this class shows its own progress and messages.
            await _resetSensorDataUseCase.ExecuteAsync(new ResetSensorDataUseCase.Parameter
            {
                WithoutAsset = _parameters.SensorInfo,
                ShowPopups = false
            }, this);
        }

        void ResetSensorDataUseCase.ICallback.OnResetSensorSuccess()
        {
            // The credentials are cleared on the same SensorInformation object the caller passed
            // in, so the caller also sees them cleared.
            _parameters.SensorInfo.AuthenticationID = null;
            _parameters.SensorInfo.AuthenticationPassKey = null;

            _flow.Next();
        }

        void ResetSensorDataUseCase.ICallback.OnResetSensorFail(string message)
        {
            // The nested message is not shown; the retry dialog uses only the title key and the
            // sensor type.
            ShowRetryDialog("Dialog_Title_Retry_ResettingSensor");
        }

        private async void WaitForRebooting()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_Rebooting"));

            // The sensor may take time to reboot, so scanning is allowed up to 60 seconds, and the
            // connection is left open after connecting.
            await _scanAndConnectSensorUseCase.ExecuteAsync(new ScanAndConnectSensorUseCase.Parameter
            {
                WithoutAsset = _parameters.SensorInfo,
                ShowPopups = false,
                AutoConnectionClose = false,
                ScanTimeout = TimeSpan.FromSeconds(60)
            }, this);
        }

        void ScanAndConnectSensorUseCase.ICallback.OnConnectSuccess()
        {
            _flow.Next();
        }

        void ScanAndConnectSensorUseCase.ICallback.OnConnectFail()
        {
            ShowRetryDialog("Dialog_Title_Retry_Booting");
        }

        private async void OnSuccess()
        {
            await _popup.HideProgressAsync();

            _callback?.OnResetSensorForCommissioningSuccess();
        }

        /// <summary>
        /// Only a string payload is shown to the user and passed on; any other payload reaches the
        /// caller as null.
        /// </summary>
        private async void OnFail(object obj)
        {
            await _popup.HideProgressAsync();

            if (obj is string message)
                await _popup.ShowMessageAsync(message);

            _callback?.OnResetSensorForCommissioningFail(obj as string);
        }

        /// <summary>
        /// The optional error message is null at both call sites, and the dialog retries or fails
        /// the current flow step.
        /// </summary>
        private void ShowRetryDialog(string titleKey, string errorMessage = null)
        {
            var sensor = _parameters.SensorInfo.SensorTypeKey;

            FlowExtensions.ShowRetryDialog(_flow, _popup, _localization, titleKey, false, sensor, errorMessage, false);
        }

        /// <summary>
        /// Parameters wrapper class
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// Sensor to reset
            /// </summary>
            public SensorInformation SensorInfo { get; set; }
        }

        /// <summary>
        /// Callback interface
        /// </summary>
        public interface ICallback
        {
            /// <summary>
            /// Called when reset and rebooted successfully
            /// </summary>
            void OnResetSensorForCommissioningSuccess();

            /// <summary>
            /// Called in case of any error
            /// </summary>
            /// <param name="message">Error message if available</param>
            void OnResetSensorForCommissioningFail(string message);
        }
    }
}
