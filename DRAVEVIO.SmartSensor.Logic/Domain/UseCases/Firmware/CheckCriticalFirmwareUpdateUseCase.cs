/*
 * Checks whether a sensor has a firmware update that is both available and enforced and, if so,
 * asks the user to confirm and hands the sensor to SetupSensorForFirmwareUpdateUseCase. The work
 * runs as a three-task Flow: check, confirmation popup, update. When the setup use case reports
 * success, the same flow starts again with _downloadAgain set. The check then re-reads sensor info
 * from the backend without cache and, while an enforced update remains, updates again without
 * asking. The caller learns the outcome only through ICallback, because ExecuteAsync returns at
 * once.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware
{
    public class CheckCriticalFirmwareUpdateUseCase : IUseCase<CheckCriticalFirmwareUpdateUseCase.Parameters, CheckCriticalFirmwareUpdateUseCase.ICallback>, 
        SetupSensorForFirmwareUpdateUseCase.ICallback
    {
        public class Parameters
        {
            public ISensorInformation WithoutAsset { get; set; }
            public SensorInfoResult SensorInfoResult { get; set; }
        }

        public interface ICallback
        {
            void OnCheckCriticalFirmwareUpdateSuccess();
            void OnCheckCriticalFirmwareUpdateFail(string errorMessage = null);
        }

        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly SetupSensorForFirmwareUpdateUseCase _setupSensorForFirmwareUpdateUseCase;
        private readonly GetSensorInfoUseCase _getSensorInfoUseCase;

        private Parameters _parameters;
        private ICallback _callback;

        private Flow _flow;
        private bool _downloadAgain;

        public CheckCriticalFirmwareUpdateUseCase(IPopupManager popup, ILocalization localization,
           SetupSensorForFirmwareUpdateUseCase setupSensorForFirmwareUpdateUseCase,
           GetSensorInfoUseCase getSensorInfoUseCase)
        {
            _popup = popup;
            _localization = localization;
            _setupSensorForFirmwareUpdateUseCase = setupSensorForFirmwareUpdateUseCase;
            _getSensorInfoUseCase = getSensorInfoUseCase;
		}
		
        /// <summary>
        /// Returns an already completed task, and the result arrives later through the callback.
        /// Resetting _downloadAgain makes a reused instance ask the user again on its first pass.
        /// </summary>
        public Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;
            _downloadAgain = false;

            _flow = Flow.CreateFlow(
                FlowTask.New(CheckCriticalFwUpdate),
                FlowTask.New(ShowCriticalUpdatePopup).ExecuteIf(IsCriticalUpdatePopupRequired),
                FlowTask.New(UpdateFirmware));

            StartFlow();
            return Task.FromResult(true);
        }

        public void Stop() { }

        #region CheckCriticalFwUpdate
        /// <summary>
        /// This is async void, so the flow does not wait on it; the step reports back itself with
        /// Next, End or Fail. On the first pass it uses the SensorInfoResult the caller passed in.
        /// After an update it replaces that result with fresh data, so later steps and conditions
        /// see the new firmware state.
        /// </summary>
        private async void CheckCriticalFwUpdate()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_CheckCriticalFirmwareUpdate"));

            if (_downloadAgain)
            {
                _parameters.SensorInfoResult = await GetSensorInfoAsync();
                if (_parameters.SensorInfoResult.Error != null)
                {
                    // The localized text becomes the fail reason, which OnFail turns into the
                    // message passed to the caller.
                    _flow.Fail(_localization.GetString("Error_Common"));
                    return;
                }
            }

            var fwUpdate = _parameters.SensorInfoResult.Sensor?.FirmwareUpdate;
            // Only an update that is both available and enforced moves on. For example,
            // UpdateAvailable true with UpdateEnforced false ends the flow here, and on a pass
            // after an update this is where the repeat stops.
            if (fwUpdate != null && fwUpdate.UpdateAvailable && fwUpdate.UpdateEnforced)
                _flow.Next();
            else
                _flow.End();
        }
        #endregion

        #region ShowCriticalUpdatePopup

        /// <summary>
        /// The user confirms only on the first pass; passes that follow a successful update go
        /// straight to UpdateFirmware.
        /// </summary>
        private bool IsCriticalUpdatePopupRequired()
        {
            return !_downloadAgain;
        }

        private async void ShowCriticalUpdatePopup()
        {
            await _popup.ShowMessageAsync(
                _localization.GetString("Title_CriticalFirmwareUpdateAvailable"),
                _localization.GetString("Text_CriticalFirmwareUpdateAvailableAtCommissioning"),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Button_UpdateSensorFirmware"), result =>
                {
                    // Any result other than Ok fails the flow with no reason, so the caller gets a
                    // fail call with a null message.
                    if (result == DialogResult.Ok)
                        _flow.Next();
                    else
                        _flow.Fail();
                });
        }
        #endregion

        #region UpdateFirmware
        /// <summary>
        /// Sensor is non-null here because CheckCriticalFwUpdate only advanced when its
        /// FirmwareUpdate was non-null. UseCache false makes the setup use case read the firmware
        /// version from the sensor again rather than reuse one it already holds. Passing this
        /// routes its result to the explicit callbacks below.
        /// </summary>
        private async void UpdateFirmware()
        {
            await _setupSensorForFirmwareUpdateUseCase.ExecuteAsync(new SetupSensorForFirmwareUpdateUseCase.Parameters
            {
                WithoutAsset = new Common.DataModels.Models.SensorInformation
                {
                    DeviceID = _parameters.SensorInfoResult.Sensor.SensorIdentifier,
                    SensorTypeKey = _parameters.WithoutAsset.SensorTypeKey,
                    FirmwareVersion = _parameters.SensorInfoResult.Sensor.FirmwareVersion,
                    FirmwareUpdate = _parameters.SensorInfoResult.Sensor.FirmwareUpdate
                }, SensorInfoResult = _parameters.SensorInfoResult,
                UseCache = false
            }, this);
        }

        /// <summary>
        /// Restarts the whole flow from the check step instead of reporting success, so several
        /// enforced updates in a row are applied one after another.
        /// </summary>
        void SetupSensorForFirmwareUpdateUseCase.ICallback.OnSelectSensorForFirmwareUpdateSuccess()
        {
            _downloadAgain = true;
            StartFlow();
        }

        void SetupSensorForFirmwareUpdateUseCase.ICallback.OnSelectSensorForFirmwareUpdateFail() => _flow.Fail();
        
        #endregion

        private void OnSuccess() => _callback?.OnCheckCriticalFirmwareUpdateSuccess();

        /// <summary>
        /// error is null when the flow failed without a reason, and the caller then receives a null
        /// message.
        /// </summary>
        private void OnFail(object error) => _callback?.OnCheckCriticalFirmwareUpdateFail(error?.ToString());

        /// <summary>
        /// Start gets the same handlers on every pass, so the restart after an update still reports
        /// through them.
        /// </summary>
        private void StartFlow() => _flow.Start(OnSuccess, OnFail);

        /// <summary>
        /// Bypasses the cache so the check sees the firmware state after the update just installed.
        /// </summary>
        private async Task<SensorInfoResult> GetSensorInfoAsync()
        {
            var result = await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters
            {
                SensorId = _parameters.SensorInfoResult.Sensor.SensorIdentifier,
                SensorType = _parameters.WithoutAsset.SensorTypeKey.SensorType,
                UseCache = false
            });

            return result;
        }
    }
}
