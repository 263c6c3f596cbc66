/*
 * Prepares a sensor that has no asset for a firmware update and then opens the firmware update
 * page. A six-task Flow runs in order: verify the sensor with the backend, read its firmware
 * version from the sensor, push that version to the backend if it differs, require an available
 * update, download the update file if it is not stored locally, and navigate. Each step moves the
 * flow on from its own result or from one of the callbacks this class implements, so nested use
 * cases report back here. Firmware versions read from sensors are kept per device ID for the life
 * of the instance.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;
using static DRAVEVIO.SmartSensor.Common.Utils.Basic.EnumerableUtils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware
{
    public class SetupSensorForFirmwareUpdateUseCase : IUseCase<SetupSensorForFirmwareUpdateUseCase.Parameters, SetupSensorForFirmwareUpdateUseCase.ICallback>, 
        ReadFirmwareVersionUseCase.ICallback, DownloadFirmwareUseCase.ICallback,
        GetSensorInfoUseCase.ICallback
    {
        public class Parameters
        {
            public ISensorInformation WithoutAsset { get; set; }
            public SensorInfoResult SensorInfoResult { get; set; }
            public bool GoBackToHomePage { get; set; }
            /// <summary>
            /// When true, a version already read for this device is reused and the sensor is not
            /// read again.
            /// </summary>
            public bool UseCache { get; set; } = true;
        }

        public interface ICallback
        {
            void OnSelectSensorForFirmwareUpdateSuccess();
            void OnSelectSensorForFirmwareUpdateFail();
        }

        private readonly INavigationManager _navigation;
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly FirmwareFileRepository _firmwareFileRepository;
        private readonly ReadFirmwareVersionUseCase _readFirmwareVersionUseCase;
        private readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;
        private readonly GetSensorInfoUseCase _getSensorInfoUseCase;
        /// <summary>
        /// Maps device ID to the firmware version read from the sensor. It is never cleared, so
        /// with UseCache true a second run for the same device skips the read.
        /// </summary>
        private readonly IDictionary<string, string> _sensorFwDict;

        private SensorInfoResult _sensorInfoResult;
        private Parameters _parameters;
        private ICallback _callback;
        private Flow _sensorUpdateFlow;

        public SetupSensorForFirmwareUpdateUseCase(INavigationManager navigation, IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization,
            ReadFirmwareVersionUseCase readFirmwareVersionUseCase, DownloadFirmwareUseCase downloadFirmwareUseCase, GetSensorInfoUseCase getSensorInfoUseCase, FirmwareFileRepository firmwareFileRepository)
        {
            _navigation = navigation;
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _readFirmwareVersionUseCase = readFirmwareVersionUseCase;
            _downloadFirmwareUseCase = downloadFirmwareUseCase;
            _getSensorInfoUseCase = getSensorInfoUseCase;
            _firmwareFileRepository = firmwareFileRepository;
            _sensorFwDict = new Dictionary<string, string>();
		}
		
        /// <summary>
        /// Returns a completed task at once, and the outcome arrives through the ICallback methods.
        /// Each call builds a fresh flow, replacing any earlier one.
        /// </summary>
        public Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            _callback = callback;
            _parameters = parameters;

            _sensorUpdateFlow = SensorUpdateFlow();
            _sensorUpdateFlow.Start(OnFlowCompleted, OnFlowBroken);

            return Task.FromResult(true);
        }

        public void Stop() { }

        #region SensorUpdateFlow
        /// <summary>
        /// Order matters. Later conditions and steps use _sensorInfoResult set in step 0 and the
        /// dictionary entry from step 1. Step 4 relies on step 3 having proved that FirmwareUpdate
        /// exists.
        /// </summary>
        private Flow SensorUpdateFlow()
        {
            return Flow.CreateFlow(
                FlowTask.New(VerifyFirmwareUpdate),
                FlowTask.New(ReadSensorFwVersion).ExecuteIf(IsReadFwRequired),
                FlowTask.New(PostFwVersion).ExecuteIf(IsBackendSyncRequired),
                FlowTask.New(CheckIfSensorHasUpdate),
                FlowTask.New(DownloadMissingFwFile).ExecuteIf(IsFirmwareFileMissingAsync),
                FlowTask.New(GoToFirmwareUpdatePage));
        }

        #endregion

        #region Step 0
        private async void VerifyFirmwareUpdate()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_VerifyFirmwareUpdate"));
            // Without a result from the caller, the sensor info is fetched, and the answer comes
            // back through the GetSensorInfoUseCase callbacks below.
            if (_parameters.SensorInfoResult == null)
            {
                await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters { SensorId = _parameters.WithoutAsset.DeviceID, SensorType = _parameters.WithoutAsset.SensorTypeKey.SensorType }, this);
            }
            else
            {
                VerifySensorInfo(_parameters.SensorInfoResult);
            }
        }

        void GetSensorInfoUseCase.ICallback.OnGetSensorInfoSuccess(SensorInfoResult sensorInfo)
        {
            VerifySensorInfo(sensorInfo);
        }

        void GetSensorInfoUseCase.ICallback.OnGetSensorInfoFail(ApiError error)
        {
            // Flagged as a network error because the failure came from the backend request.
            ShowRetryPopup("Dialog_Title_Retry_VerifyFirmwareUpdate", true);
        }

        private void VerifySensorInfo(SensorInfoResult sensorInfo)
        {
            _sensorInfoResult = sensorInfo;

            // Only a registered sensor that is not yet commissioned may continue. The fail reasons
            // are localization keys that CompleteFlow shows to the user.
            if (!sensorInfo.IsRegistered)
                _sensorUpdateFlow.Fail("Error_SensorNotFound");
            else if (sensorInfo.Sensor.IsCommissioned)
                _sensorUpdateFlow.Fail("Error_Update_SensorAlreadyAssigned");
            else
                _sensorUpdateFlow.Next();
        }
        #endregion

        #region Step 1
        private async void ReadSensorFwVersion()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadFirmware"));
            // AutoConnectionClose false keeps the sensor connection open for the later steps, and
            // CompleteFlow stops the read use case when the flow finishes. With ShowPopups false,
            // this class shows its own progress text and retry dialog.
            await _readFirmwareVersionUseCase.ExecuteAsync(new ReadFirmwareVersionUseCase.Parameter
            {
                WithoutAsset = new Common.DataModels.Models.SensorInformation {
                    AuthenticationID = _sensorInfoResult.AuthenticationId,
                    DeviceID = _parameters.WithoutAsset.DeviceID,
                    SensorTypeKey = _parameters.WithoutAsset.SensorTypeKey
                },
                AutoConnectionClose = false,
                ShowPopups = false
            }, this);
        }

        private bool IsReadFwRequired()
        {
            // For example, UseCache true with the device already in the dictionary skips the read,
            // while UseCache false always reads.
            return !_parameters.UseCache || !_sensorFwDict.ContainsKey(_parameters.WithoutAsset.DeviceID);
        }

        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadSuccess(string firmwareVersion)
        {
            // Stored before Next so the sync condition in the following step can look it up.
            _sensorFwDict[_parameters.WithoutAsset.DeviceID] = firmwareVersion;
            _sensorUpdateFlow.Next();
        }

        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Read_Firmware");
        }
        #endregion

        #region Step 2
        private async void PostFwVersion()
        {
            await _popup.ShowProgressAsync(_localization.GetString("FirmwareUpdate_Uploading"));
            var p = _parameters.WithoutAsset;
            // The entry is normally present at this point because IsBackendSyncRequired already
            // looked it up.
            var firmware = _sensorFwDict.ValueOrDefault(p.DeviceID);
            await _apiInvoker.InvokeAsync(
                 SensorApi.PutSensorFirmware(p.DeviceID, (int)p.SensorTypeKey.SensorType, firmware)
                     .OnSuccess(firmwareUpdate =>
                     {
                         // The backend reply replaces the update info, so step 3 and later judge
                         // the update against the version actually on the sensor.
                         _sensorInfoResult.Sensor.FirmwareUpdate = firmwareUpdate;
                         _sensorUpdateFlow.Next();
                     }).OnFailure(error =>
                     {
                         ShowRetryPopup("Sync_Title_UploadingFail", true);
                     }));
		}
		
        private bool IsBackendSyncRequired()
        {
            var sensorId = _parameters.WithoutAsset.DeviceID;
            // Relies on the dictionary entry existing, which holds because step 1 either just
            // wrote it or was skipped since it was cached. For example, backend "1.2" and sensor
            // "1.3" run the sync. Equal values skip it and keep the backend's FirmwareUpdate.
            return _sensorInfoResult.Sensor.FirmwareVersion != _sensorFwDict[sensorId];
        }
        #endregion

        #region Step 3
        private void CheckIfSensorHasUpdate()
        {
            // The null-conditional chain makes a missing Sensor or FirmwareUpdate count as no
            // update, and the flow fails with a key shown to the user.
            if (_sensorInfoResult.Sensor?.FirmwareUpdate?.UpdateAvailable == true)
                _sensorUpdateFlow.Next();
            else
                _sensorUpdateFlow.Fail("SensorUpdate_NoNewUpdate");
        }
        #endregion

        #region Step 4
        private async void DownloadMissingFwFile()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_DownloadFwFile"));
            // Only the single update file for this sensor is requested.
            await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters
            {
                FirmwaresInformation = new[] { _sensorInfoResult.Sensor.FirmwareUpdate }
            }, this);
        }

        private async Task<bool> IsFirmwareFileMissingAsync()
        {
            // FirmwareUpdate is non-null here because step 3 passed. The file counts as missing
            // when no stored record has this firmware ID.
            var id = _sensorInfoResult.Sensor.FirmwareUpdate.UpdateFirmwareID;
            return await _firmwareFileRepository.FindAsync(s => s.FirmwareId == id) == null;
        }

        void DownloadFirmwareUseCase.ICallback.OnDownloadFirmwareSuccess() => _sensorUpdateFlow.Next();

        void DownloadFirmwareUseCase.ICallback.OnDownloadFirmwareFail(ApiError error)
        {
            ShowRetryPopup("Dialog_Title_Retry_DownloadFwFile", true);
        }
        #endregion

        #region Step 5
        private async void GoToFirmwareUpdatePage()
        {
            // Progress is hidden before navigating. closeCurrentPage false keeps the calling page
            // below the update page.
            await _popup.HideProgressAsync();
            var param = new FirmwareUpdateViewModel.Parameters
            {
                WithoutAsset = new Common.DataModels.Models.SensorInformation
                {
                    AuthenticationID = _sensorInfoResult.AuthenticationId,
                    DeviceID = _parameters.WithoutAsset.DeviceID,
                    SensorTypeKey = _parameters.WithoutAsset.SensorTypeKey,
                    FirmwareVersion = _sensorInfoResult.Sensor.FirmwareVersion,
                    FirmwareUpdate = _sensorInfoResult.Sensor.FirmwareUpdate
                },
                GoBackToHomePage = _parameters.GoBackToHomePage
            };

            await _navigation.GoPageAsync<IFirmwareUpdatePage>(param, (result) =>
            {
                // Only a returned Parameters with IsSuccessfulResult counts as success. Any other
                // result fails the flow with no reason, so no message is shown.
                if (result is FirmwareUpdateViewModel.Parameters updateParams && updateParams.IsSuccessfulResult)
                    _sensorUpdateFlow.Next();
                else
                    _sensorUpdateFlow.Fail();
            }, closeCurrentPage: false);
        }
        #endregion

        private void OnFlowCompleted()
        {
            CompleteFlow();
            _callback?.OnSelectSensorForFirmwareUpdateSuccess();
        }

        private void OnFlowBroken(object failReason)
        {
            // Only string reasons are passed on. A Fail without a reason or with a non-string
            // reason gives null, and no message appears.
            CompleteFlow(failReason as string);
            _callback?.OnSelectSensorForFirmwareUpdateFail();
        }

        /// <summary>
        /// Runs on both outcomes, hiding progress and stopping the read use case whose connection
        /// was left open. The reason is treated as a localization key, and the raw text is shown if
        /// the lookup gives null.
        /// </summary>
        private async void CompleteFlow(string failReason = null)
        {
            await _popup.HideProgressAsync();
            _readFirmwareVersionUseCase.Stop();

            if (failReason != null)
                await _popup.ShowMessageAsync(_localization.GetString(failReason) ?? failReason, isCancelable: false);
        }

        private void ShowRetryPopup(string titleKey, bool networkError = false)
        {
            // Hands the retry dialog to a Flow helper, passing the sensor type and whether the
            // failure came from the network.
            _sensorUpdateFlow.ShowRetryDialog(_popup, _localization, titleKey, networkError, _parameters.WithoutAsset.SensorTypeKey);
        }
    }
}
