/*
 * Runs the sensor-side preparation for commissioning as one ordered chain of sub-use cases, then
 * reports the gathered data through ICallback. ExecuteAsync resets the per-run fields and builds a
 * Flow whose steps each start one sub-use case. This class is the callback for every one of them,
 * and each callback advances with _flow.Next, stops with _flow.Fail, or shows a retry dialog.
 * Steps share state through fields: the backend sensor record and authentication id, the nameplate
 * result, the chosen configuration profile, the reset and profile-change flags, and the collected
 * feature requests. On success BuildResultAsync turns that state into CommissioningParameters; on
 * failure the progress popup is hidden and any error text is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Resources;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Implements each sub-use case's callback interface itself so every step can pass this as the
    /// callback. All callbacks therefore read and write the same fields, and each ExecuteAsync call
    /// replaces them.
    /// </summary>
    public class SetupSensorForCommissioningUseCase
        : IUseCase<SetupSensorForCommissioningUseCase.Parameters, SetupSensorForCommissioningUseCase.ICallback>,
        AuthenticationUseCase.ICallback, SelectConfigProfileUseCase.ICallback, ShockDetectionUseCase.ICallback,
        SelfTestUseCase.ICallback, ReadFirmwareVersionUseCase.ICallback, ScanAndConnectSensorUseCase.ICallback,
        WriteTimeUseCase.ICallback, ResetSensorForCommissioningUseCase.ICallback, ReadSensorValuesUseCase.ICallback,
        ReadNameplateUseCase.ICallback, GetSensorInfoUseCase.ICallback, SetNetworkConfigurationUseCase.ICallback,
        CheckCriticalFirmwareUpdateUseCase.ICallback
    {
        private readonly IConnectivityManager _connectivity;
        private readonly ILocalization _localization;
        private readonly IPopupManager _popup;
        private readonly AuthenticationUseCase _authenticationUseCase;
        private readonly ShockDetectionUseCase _shockDetectionUseCase;
        private readonly SelfTestUseCase _selfTestUseCase;
        private readonly ReadFirmwareVersionUseCase _readFirmwareVersionUseCase;
        private readonly WriteTimeUseCase _writeTimeUseCase;
        private readonly SelectConfigProfileUseCase _selectConfigProfileUseCase;
        private readonly ScanAndConnectSensorUseCase _scanAndConnectSensorUseCase;
        private readonly ResetSensorForCommissioningUseCase _resetSensorForCommissioningUseCase;
        private readonly ReadSensorValuesUseCase _readSensorValuesUseCase;
        private readonly ReadNameplateUseCase _readNameplateUseCase;
        private readonly GetSensorInfoUseCase _getSensorInfoUseCase;
        private readonly SetNetworkConfigurationUseCase _setNetworkConfigurationUseCase;
        private readonly CheckCriticalFirmwareUpdateUseCase _checkCriticalFirmwareUpdateUseCase;
        
        /// <summary>
        /// Used only to load a configuration profile when the profile selection step returns none.
        /// </summary>
        private readonly PackageDropRepository _packageDropRepository;
        /// <summary>
        /// Used only by BuildResultAsync to look up the plant of the existing asset.
        /// </summary>
        private readonly PlantRepository _plantRepository;
        /// <summary>
        /// Read by VerifyCommissioning; an empty result means the user sees no asset groups and the
        /// flow fails.
        /// </summary>
        private readonly AssetGroupRepository _assetGroupRepository;

        /// <summary>
        /// Collects feature payloads from the sensor-values, shock-detection and self-test steps,
        /// in that order, and is handed to the result as is.
        /// </summary>
        private ICollection<SensorFeatureRequest> _sensorFeatureRequests;
        /// <summary>
        /// Backend record for the sensor plus the authentication id. It starts as an empty
        /// SensorInfoResult, so it stays empty when verification is skipped or the backend answers
        /// NotFound.
        /// </summary>
        private SensorInfoResult _sensorInfoResult;
        /// <summary>
        /// Set only by the ReadNameplate step; stays null when that step is skipped.
        /// </summary>
        private Result _nameplateResult;
        private Flow _flow;
        private Parameters _parameters;
        private ICallback _callback;
        private ConfigurationProfile _selectedConfigProfile;
        /// <summary>
        /// True only when the selected profile's asset type differs from the current key's; this is
        /// what enables the WaitForRebooting step.
        /// </summary>
        private bool _isSensorProfileChanged;
        /// <summary>
        /// Set after a successful reset; passed to ReadSensorValues and into the result.
        /// </summary>
        private bool _isSensorReset;

        public SetupSensorForCommissioningUseCase(
            IApiInvoker apiInvoker,
            IConnectivityManager connectivity,
            ILocalization localization,
            IPopupManager popup,
            AuthenticationUseCase authenticationUseCase,
            SelfTestUseCase selfTestUseCase,
            ReadFirmwareVersionUseCase readFirmwareVersionUseCase,
            WriteTimeUseCase writeTimeUseCase,
            ShockDetectionUseCase shockDetectionUseCase,
            SelectConfigProfileUseCase selectConfigProfileUseCase,
            ScanAndConnectSensorUseCase scanAndConnectSensorUseCase,
            ResetSensorForCommissioningUseCase resetSensorForAddAssetUseCase,
            ReadSensorValuesUseCase readSensorValuesUseCase,
            ReadNameplateUseCase readNameplateUseCase,
            GetSensorInfoUseCase getSensorInfoUseCase,
            SetNetworkConfigurationUseCase setNetworkConfigurationUseCase,
            CheckCriticalFirmwareUpdateUseCase checkCriticalFirmwareUpdateUseCase,
            PackageDropRepository packageDropRepository,
            PlantRepository plantRepository,
            AssetGroupRepository assetGroupRepository
        )
        {
            _connectivity = connectivity;
            _popup = popup;
            _localization = localization;
            _authenticationUseCase = authenticationUseCase;
            _selfTestUseCase = selfTestUseCase;
            _readFirmwareVersionUseCase = readFirmwareVersionUseCase;
            _writeTimeUseCase = writeTimeUseCase;
            _shockDetectionUseCase = shockDetectionUseCase;
            _selectConfigProfileUseCase = selectConfigProfileUseCase;
            _scanAndConnectSensorUseCase = scanAndConnectSensorUseCase;
            _resetSensorForCommissioningUseCase = resetSensorForAddAssetUseCase;
            _readSensorValuesUseCase = readSensorValuesUseCase;
            _readNameplateUseCase = readNameplateUseCase;
            _getSensorInfoUseCase = getSensorInfoUseCase;
            _setNetworkConfigurationUseCase = setNetworkConfigurationUseCase;
            _checkCriticalFirmwareUpdateUseCase = checkCriticalFirmwareUpdateUseCase;
            _packageDropRepository = packageDropRepository;
            _plantRepository = plantRepository;
            _assetGroupRepository = assetGroupRepository;
        }

        /// <summary>
        /// Starts the run and returns an already completed task at once, so awaiting it does not
        /// wait for the steps; the outcome arrives only through the callback. The per-run fields
        /// are reset first so a reused instance does not carry a profile, nameplate or feature list
        /// over from an earlier run.
        /// </summary>
        public Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            _isSensorProfileChanged = false;
            _nameplateResult = null;
            _selectedConfigProfile = null;
            _isSensorReset = false;
            _sensorFeatureRequests = new List<SensorFeatureRequest>();
            _sensorInfoResult = new SensorInfoResult();

            // Step order matters: firmware is resolved before it is validated and before the reset
            // check, which needs the version. Sensor values are read after a possible reset so the
            // reset flag can be passed on. The profile is chosen before the reboot wait, and
            // before ReadNameplate, whose condition compares the backend nameplate against the
            // chosen profile.
            _flow = Flow.CreateFlow(
                FlowTask.New(VerifyCommissioning).ExecuteIf(IsVerificationRequired),
                FlowTask.New(CheckCriticalFirmwareUpdate).ExecuteIf(IsCheckCriticalFirmwareUpdateRequired),
                FlowTask.New(AuthenticateSensor).ExecuteIf(IsAuthenticateSensorRequired),
                FlowTask.New(ReadFirmware).ExecuteIf(IsReadFirmwareRequired),
                FlowTask.New(ValidateFirmwareVersion),
                FlowTask.New(SetNetworkConfiguration).ExecuteIf(IsSetNetworkConfigurationRequired),
                FlowTask.New(ResetSensor).ExecuteIf(IsResetSensorSupportedAsync),
                FlowTask.New(ReadSensorValues),
                FlowTask.New(WriteTime).ExecuteIf(IsWriteTimeRequired),
                FlowTask.New(SelectConfigurationProfile).ExecuteIf(IsConfigurationProfileRequiredAsync),
                FlowTask.New(WaitForRebooting).ExecuteIf(IsWaitingForRebootRequired),
                FlowTask.New(ReadNameplate).ExecuteIf(IsReadNameplateRequired),
                FlowTask.New(ShockDetection).ExecuteIf(IsShockDetectionRequired).Optional(),
                FlowTask.New(SelfTest).ExecuteIf(IsSelfTestRequired).Optional(),
                FlowTask.New(Disconnect).ExecuteIf(() => _flow.IsFailed).RunEvenIfFlowFails()
            );

            // OnSuccess and OnFail are the only places that hide the progress popup and notify the
            // caller.
            _flow.Start(OnSuccess, OnFail);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Clears the collected features and stops the sub-use cases without touching _flow.
        /// </summary>
        public void Stop()
        {
            _sensorFeatureRequests?.Clear();
            StopUseCases();
        }

        /// <summary>
        /// Resolves the commissioning rules registered for the sensor's type key; the result is
        /// read without a null check.
        /// </summary>
        private bool IsVerificationRequired()
        {
            var sensorCommissioning = DependencyManager
                .ResolveKeyedOrDefault<ISensorCommissioning>(_parameters.Sensor.SensorTypeKey);
            return sensorCommissioning.IsVerificationRequired;
        }

        /// <summary>
        /// Shows progress, loads asset groups, then checks in order: a missing device id fails
        /// silently, no asset groups shows a message and fails, and a caller-supplied
        /// SensorInfoResult skips the backend call. Otherwise the step ends in the GetSensorInfo
        /// callbacks.
        /// </summary>
        private async void VerifyCommissioning()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_VerifyCommissioning"));

            string sensorId = _parameters.Sensor?.DeviceID;
            IEnumerable<AssetGroupResponse> assetGroups = await _assetGroupRepository.GetAllAsync();

            if (string.IsNullOrEmpty(sensorId))
            {
                _flow.Fail();
            }
            else if (!assetGroups.Any())
            {
                await _popup.ShowMessageAsync(_localization.GetString("NoAccessToAssetGroups_Title"), 
                    _localization.GetString("NoAccessToAssetGroups_Text"));
                _flow.Fail();
            }
            else if (_parameters.SensorInfoResult == null)
            {
                await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters { SensorId = sensorId, SensorType = _parameters.Sensor.SensorTypeKey.SensorType }, this);
            }
            else
            {
                ValidateSensorInfo(_parameters.SensorInfoResult);
            }
           
        }

        /// <summary>
        /// A backend answer is checked the same way as a caller-supplied one.
        /// </summary>
        void GetSensorInfoUseCase.ICallback.OnGetSensorInfoSuccess(SensorInfoResult sensorInfo)
        {
            ValidateSensorInfo(sensorInfo);
        }

        /// <summary>
        /// NotFound counts as success here: the flow continues with the empty SensorInfoResult set
        /// in ExecuteAsync. Any other error offers a retry, flagged as a network error.
        /// </summary>
        void GetSensorInfoUseCase.ICallback.OnGetSensorInfoFail(ApiError error)
        {
            if (error.ErrorCode == ApiErrorCode.NotFound)
            {
                _flow.Next();
            }
            else
            {
                ShowRetryDialog("Dialog_Title_Retry_Verify_Commissioning", true, error.Message);
            }
        }

        /// <summary>
        /// Stores the record first so later steps see it even when validation fails. It fails for
        /// an unregistered sensor, fails for one already commissioned, and otherwise continues.
        /// </summary>
        private void ValidateSensorInfo(SensorInfoResult sensorInfo)
        {
            _sensorInfoResult = sensorInfo;

            if (!_sensorInfoResult.IsRegistered)
                _flow.Fail(errorMessage: _localization.GetString("Error_SensorNotFound"));
            else if (_sensorInfoResult.Sensor.IsCommissioned)
                _flow.Fail(errorMessage: _localization.GetString("Error_SensorAlreadyAssigned"));
            else
                _flow.Next();
        }        

        /// <summary>
        /// The critical firmware check runs only while a network connection is reported.
        /// </summary>
        private bool IsCheckCriticalFirmwareUpdateRequired()
        {
            return _connectivity.IsNetworkAvailable();
        }

        /// <summary>
        /// Sends the current sensor information and the backend record; success moves on and
        /// failure ends the flow with the given message.
        /// </summary>
        private async void CheckCriticalFirmwareUpdate()
        {
            await _checkCriticalFirmwareUpdateUseCase.ExecuteAsync(new CheckCriticalFirmwareUpdateUseCase.Parameters
                {
                    WithoutAsset = GetSensorInformation(), SensorInfoResult = _sensorInfoResult
                },
                this);
        }

        void CheckCriticalFirmwareUpdateUseCase.ICallback.OnCheckCriticalFirmwareUpdateSuccess()
        {
            _flow.Next();
        }

        void CheckCriticalFirmwareUpdateUseCase.ICallback.OnCheckCriticalFirmwareUpdateFail(string errorMessage)
        {
            _flow.Fail(errorMessage: errorMessage);
        }

        /// <summary>
        /// Only sensor types that the authentication use case supports go through this step.
        /// </summary>
        private bool IsAuthenticateSensorRequired()
        {
            return _authenticationUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        /// <summary>
        /// Keeps the connection open and suppresses the sub-use case's own popups, since this flow
        /// shows its own progress and dialogs. The same two settings are used by most later steps.
        /// </summary>
        private async void AuthenticateSensor()
        {
            await _popup.ShowProgressAsync(_localization.GetString("SmartSensorEvent_Booting"));
            
            await _authenticationUseCase.ExecuteAsync(new AuthenticationUseCase.Parameter
                {
                    WithoutAsset = GetSensorInformation(),
                    AutoConnectionClose = false,
                    ShowPopups = false
                }, 
                this); 
        }

        void AuthenticationUseCase.ICallback.OnAuthenticationSuccess()
        {
            _flow.Next();
        }

        /// <summary>
        /// The passkey flag is ignored; every authentication failure offers the same retry dialog.
        /// </summary>
        void AuthenticationUseCase.ICallback.OnAuthenticationFail(bool wrongPasskey, string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Booting", false, message);
        }

        /// <summary>
        /// Stores the generated id so GetSensorInformation sends it to every later step and the
        /// result carries it.
        /// </summary>
        void AuthenticationUseCase.ICallback.OnAidGenerated(string aid)
        {
            _sensorInfoResult.AuthenticationId = aid;
        }

        /// <summary>
        /// Skipped when the caller already supplied a firmware version or when the type cannot
        /// report one.
        /// </summary>
        private bool IsReadFirmwareRequired()
        {
            return _parameters.Sensor.FirmwareVersion == null && _readFirmwareVersionUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        private async void ReadFirmware()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadFirmware"));
            
            await _readFirmwareVersionUseCase.ExecuteAsync(new ReadFirmwareVersionUseCase.Parameter
                {
                    WithoutAsset = GetSensorInformation(),
                    AutoConnectionClose = false,
                    ShowPopups = false
                }, 
                this);
        }

        /// <summary>
        /// Writes into the caller's Parameters object; because GetFirmwareVersion checks that value
        /// first, the read version wins for all later steps.
        /// </summary>
        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadSuccess(string firmwareVersion)
        {
            _parameters.Sensor.FirmwareVersion = firmwareVersion;
            _flow.Next();
        }

        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_ReadFirmware", false, message);
        }
        
        /// <summary>
        /// Looks up firmware details for the resolved version. It fails only when no details are
        /// found for a non-null version; a null version passes.
        /// </summary>
        private async void ValidateFirmwareVersion()
        {
            SensorType sensorType = _parameters.Sensor.SensorTypeKey.SensorType;
            string fwVersion = GetFirmwareVersion();
            FirmwareDetailsResponse fwDetail = await FirmwareRepositoryUtils.GetFirmwareDetailsAsync(sensorType, fwVersion);

            // Example: the sensor reports a version for which the repository has no details, so
            // fwDetail is null while fwVersion is not, and the flow fails with that version in the
            // message.
            if (fwDetail == null && fwVersion != null)
            {
                string message = string.Format(_localization.GetString("Error_FwNotSupported"), fwVersion);
                _flow.Fail(errorMessage: message);
            }
            else
            {
                _flow.Next();
            }
        }
        
        private bool IsSetNetworkConfigurationRequired()
        {
            return _setNetworkConfigurationUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        private async void SetNetworkConfiguration()
        {
            await _popup.ShowProgressAsync(_localization.GetString("SetNetworkConfiguration_Progress"));
            
            await _setNetworkConfigurationUseCase.ExecuteAsync(new SetNetworkConfigurationUseCase.Parameter
                {
                    WithoutAsset = GetSensorInformation(),
                    AutoConnectionClose = false,
                    ShowPopups = false
                }, 
                this);
        }

        void SetNetworkConfigurationUseCase.ICallback.OnSetNetworkConfigSuccess()
        {
            _flow.Next();
        }

        /// <summary>
        /// When the sensor reports it is already commissioned, retrying cannot help, so the flow
        /// fails; otherwise the user may retry.
        /// </summary>
        void SetNetworkConfigurationUseCase.ICallback.OnSetNetworkConfigFailed(string message, bool isCommissioned)
        {
            if(isCommissioned)
                _flow.Fail(errorMessage: message);
            else
                ShowRetryDialog("SetNetworkConfiguration_Failed", false, message);
        }

        /// <summary>
        /// Uses the resolved firmware version, so a version taken from the nameplate, the backend
        /// record or the type default also counts here.
        /// </summary>
        private async Task<bool> IsResetSensorSupportedAsync()
        {
            return await _resetSensorForCommissioningUseCase.IsSupportedAsync(_parameters.Sensor.SensorTypeKey, GetFirmwareVersion());
        }

        /// <summary>
        /// Reset has no progress text and no retry dialog: a failure ends the flow.
        /// </summary>
        private async void ResetSensor()
        {
            SensorInformation sensorInfo = GetSensorInformation();

            await _resetSensorForCommissioningUseCase.ExecuteAsync(new ResetSensorForCommissioningUseCase.Parameters
                {
                    SensorInfo = sensorInfo
                }, 
                this);
        }

        /// <summary>
        /// The reset invalidates the earlier authentication id, so it is cleared; later steps then
        /// send a null id.
        /// </summary>
        void ResetSensorForCommissioningUseCase.ICallback.OnResetSensorForCommissioningSuccess()
        {
            _isSensorReset = true;
            _sensorInfoResult.AuthenticationId = null;
            _flow.Next();
        }

        void ResetSensorForCommissioningUseCase.ICallback.OnResetSensorForCommissioningFail(string message)
        {
            _flow.Fail(errorMessage: message);
        }

        /// <summary>
        /// Passes the reset flag from the previous step.
        /// </summary>
        private async void ReadSensorValues()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadingSensorValues"));
            
            await _readSensorValuesUseCase.ExecuteAsync(new ReadSensorValuesUseCase.Parameter
                {
                    WithoutAsset = GetSensorInformation(),
                    AutoConnectionClose = false,
                    ShowPopups = false,
                    IsSensorReset = this._isSensorReset
                }, 
                this);
        }

        void ReadSensorValuesUseCase.ICallback.OnReadSensorValuesSuccess(Domain.Sensors.Contracts.Jobs.ReadSensorValues.Result result)
        {
            // A null feature payload is skipped; the flow continues either way.
            if (result.SensorFeatures != null) _sensorFeatureRequests.Add(result.SensorFeatures);
            _flow.Next();
        }

        void ReadSensorValuesUseCase.ICallback.OnReadSensorValuesFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_ReadingSensorValues", false, message);
        }

        private bool IsWriteTimeRequired()
        {
            return _writeTimeUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        private async void WriteTime()
        {
            await _popup.ShowProgressAsync(_localization.GetString("SmartSensorEvent_WriteTime"));
            
            await _writeTimeUseCase.ExecuteAsync(new WriteTimeUseCase.Parameter
                {
                    WithoutAsset = GetSensorInformation(),
                    AutoConnectionClose = false,
                    ShowPopups = false
                }, 
                this);
        }

        void WriteTimeUseCase.ICallback.OnWriteTimeSuccess()
        {
            _flow.Next();
        }

        void WriteTimeUseCase.ICallback.OnWriteTimeFail()
        {
            ShowRetryDialog("Dialog_Title_Retry_Write_Time", false);
        }

        /// <summary>
        /// Passes the raw firmware version from the parameters rather than GetFirmwareVersion, so
        /// it is null here when neither the caller nor ReadFirmware supplied one.
        /// </summary>
        private async Task<bool> IsConfigurationProfileRequiredAsync()
        {
            return await _selectConfigProfileUseCase.IsSupportedAsync(_parameters.Sensor.SensorTypeKey, _parameters.Sensor.FirmwareVersion);
        }

        /// <summary>
        /// Uses the existing asset's type as a hint, or Unknown when there is no asset.
        /// </summary>
        private async void SelectConfigurationProfile()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_SettingConfigProfile"));
            
            await _selectConfigProfileUseCase.ExecuteAsync(new SelectConfigProfileUseCase.Parameter
                {
                    WithoutAsset = GetSensorInformation(),
                    AssetType = _parameters.ExistingAsset?.AssetType ?? AssetTypeId.Unknown,
                    ShowPopups = false
                }, 
                this);
        }

        /// <summary>
        /// With a profile: marks a change when its asset type differs from the key's and then
        /// rewrites the key to that type. Example: key asset type A and profile type B set the
        /// flag, swap the key to B, and enable the reboot wait. Without a profile: takes the
        /// existing asset's type if it is known, then loads the profile for the resulting key.
        /// </summary>
        async void SelectConfigProfileUseCase.ICallback.OnSelectConfigProfileSuccess(ConfigurationProfile configProfile)
        {
            var key = _parameters.Sensor.SensorTypeKey;

            if (configProfile != null)
            {
                _isSensorProfileChanged = (key.AssetType != configProfile.AssetTypeId);
                _selectedConfigProfile = configProfile;

                // The key is rewritten only on a change, so later steps and the result use the
                // profile's asset type.
                if (_isSensorProfileChanged)
                {
                    // only to update sensor parameters.
                    _parameters.Sensor.SensorTypeKey = SensorTypeKey.New(key.SensorType, configProfile.AssetTypeId);
                }
            }
            else
            {
                if (_parameters.ExistingAsset != null && _parameters.ExistingAsset.AssetType != AssetTypeId.Unknown)
                {
                    _parameters.Sensor.SensorTypeKey = SensorTypeKey.New(key.SensorType, _parameters.ExistingAsset.AssetType);
                }
                
                _selectedConfigProfile = await _packageDropRepository.GetConfigurationProfileAsync(_parameters.Sensor.SensorTypeKey);
            }

            _flow.Next();
        }

        /// <summary>
        /// A user cancel ends the flow with no message; other failures offer a retry.
        /// </summary>
        void SelectConfigProfileUseCase.ICallback.OnSelectConfigProfileFail(string message, bool canceled)
        {
            if (canceled)
                _flow.Fail();
            else
                ShowRetryDialog("Dialog_Title_Retry_SettingConfigProfile", false, message);
        }

        private bool IsWaitingForRebootRequired()
        {
            return _isSensorProfileChanged;
        }

        /// <summary>
        /// Waits for the sensor to be found and connected again, with a 60-second scan timeout,
        /// after a profile change.
        /// </summary>
        private async void WaitForRebooting()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_Rebooting"));
            
            await _scanAndConnectSensorUseCase.ExecuteAsync(new ScanAndConnectSensorUseCase.Parameter
                {
                    WithoutAsset = GetSensorInformation(),
                    AutoConnectionClose = false,
                    ShowPopups = false,
                    ScanTimeout = TimeSpan.FromSeconds(60)
                }, 
                this);
        }
        
        void ScanAndConnectSensorUseCase.ICallback.OnConnectSuccess()
        {
            _flow.Next();
        }

        void ScanAndConnectSensorUseCase.ICallback.OnConnectFail()
        {
            ShowRetryDialog("Dialog_Title_Retry_Booting", false);
        }

        /// <summary>
        /// The caller's skip flag wins. Otherwise the sensor is read only when the backend holds no
        /// usable nameplate and the type supports reading one.
        /// </summary>
        private bool IsReadNameplateRequired()
        {
            if (_parameters.SkipReadingNameplate) return false;
            return GetBackendNameplate() == null && _readNameplateUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        private async void ReadNameplate()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadNameplate"));
            
            await _readNameplateUseCase.ExecuteAsync(new ReadNameplateUseCase.Parameter
                {
                    WithoutAsset = GetSensorInformation(),
                    AutoConnectionClose = false,
                    ShowPopups = false
                }, 
                this);
        }

        /// <summary>
        /// The result is stored as given and the flow continues; the nameplate and firmware version
        /// in it are used later.
        /// </summary>
        void ReadNameplateUseCase.ICallback.OnReadNameplateFinish(Result result)
        {
            _nameplateResult = result;
            _flow.Next();
        }

        /// <summary>
        /// Progress updates from the nameplate reading are ignored.
        /// </summary>
        void ReadNameplateUseCase.ICallback.OnCommandProgress(string status) { }

        void ReadNameplateUseCase.ICallback.OnReadNameplateFail()
        {
            ShowRetryDialog("Dialog_Title_Retry_Read_Nameplate", false);
        }

        /// <summary>
        /// Runs only for supported types; the step is marked Optional in the flow.
        /// </summary>
        private bool IsShockDetectionRequired()
        {
            return _shockDetectionUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        private async void ShockDetection()
        {
            await _popup.ShowProgressAsync(_localization.GetString("SmartSensorEvent_TransportShockDetection"));
            
            await _shockDetectionUseCase.ExecuteAsync(new ShockDetectionUseCase.Parameter
                {
                    WithoutAsset = GetSensorInformation(),
                    FirmwareVersion = GetFirmwareVersion(),
                    AutoConnectionClose = false,
                    ShowPopups = false
                }, 
                this);
        }

        /// <summary>
        /// Continues whether or not a result or feature came back.
        /// </summary>
        void ShockDetectionUseCase.ICallback.OnShockDetectionResult(Domain.Sensors.Contracts.Jobs.ShockDetection.Result result)
        {
            if (result?.ShockDetectionFeature != null) _sensorFeatureRequests.Add(result.ShockDetectionFeature);
            _flow.Next();
        }

        private bool IsSelfTestRequired()
        {
            return _selfTestUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        /// <summary>
        /// The isSupported flag is ignored; a null result or feature is skipped and the flow
        /// continues.
        /// </summary>
        void SelfTestUseCase.ICallback.OnSelfTestResult(Domain.Sensors.Contracts.Jobs.SelfTest.Result result, bool isSupported)
        {
            if (result?.SelfTestFeature != null) _sensorFeatureRequests.Add(result.SelfTestFeature);
            _flow.Next();
        }

        /// <summary>
        /// Reads the existing self-test result rather than starting a new test.
        /// </summary>
        private async void SelfTest()
        {
            await _popup.ShowProgressAsync(_localization.GetString("SmartSensorEvent_SelfTest"));
            
            await _selfTestUseCase.ExecuteAsync(new SelfTestUseCase.Parameter
                {
                    WithoutAsset = GetSensorInformation(),
                    FirmwareVersion = GetFirmwareVersion(),
                    TriggerNewTest = false,
                    AutoConnectionClose = false,
                    ShowPopups = false
                }, 
                this);
        }

        /// <summary>
        /// Runs only after a failure; it stops the sub-use cases and then advances so the flow can
        /// finish.
        /// </summary>
        private void Disconnect()
        {
            StopUseCases();
            _flow.Next();
        }

        /// <summary>
        /// Stops ten sub-use cases; the sensor-info, network-configuration and
        /// critical-firmware-update use cases are not included.
        /// </summary>
        private void StopUseCases()
        {
            _authenticationUseCase.Stop();
            _readFirmwareVersionUseCase.Stop();
            _resetSensorForCommissioningUseCase.Stop();
            _readSensorValuesUseCase.Stop();
            _writeTimeUseCase.Stop();
            _selectConfigProfileUseCase.Stop();
            _scanAndConnectSensorUseCase.Stop();
            _readNameplateUseCase.Stop();
            _shockDetectionUseCase.Stop();
            _selfTestUseCase.Stop();
        }

        /// <summary>
        /// Builds the result before hiding the progress popup, so the popup stays up during the
        /// plant lookup.
        /// </summary>
        private async void OnSuccess()
        {
            CommissioningParameters result = await BuildResultAsync();
            
            await _popup.HideProgressAsync();
            _callback?.OnSetupSensorForCommissioningSuccess(result);
        }

        /// <summary>
        /// Only string payloads are shown to the user, so a Fail call without a message produces no
        /// dialog.
        /// </summary>
        private async void OnFail(object obj)
        {
            await _popup.HideProgressAsync();

            if (obj is string errorMessage)
                await _popup.ShowMessageAsync(errorMessage, true);

            _callback?.OnSetupSensorForCommissioningFail();
        }
        
        /// <summary>
        /// Built fresh for each step so it reflects the latest type key, authentication id and
        /// firmware version.
        /// </summary>
        private SensorInformation GetSensorInformation()
        {
            return new SensorInformation
                {
                    DeviceID = _parameters.Sensor.DeviceID,
                    SensorTypeKey = _parameters.Sensor.SensorTypeKey,
                    AuthenticationID = _sensorInfoResult.AuthenticationId,
                    FirmwareVersion = GetFirmwareVersion()
                };
        }

        /// <summary>
        /// Returns null when there is no backend record or it has no asset properties. It also
        /// returns null when a profile has been chosen whose asset type differs from the record's
        /// AssetTypeID. Otherwise it wraps those properties as a nameplate.
        /// </summary>
        private NameplateData GetBackendNameplate()
        {
            var sensor = _sensorInfoResult.Sensor;
            if (sensor is null || sensor.AssetProperties?.Any() != true) return null;

            if (_selectedConfigProfile?.AssetTypeId != null && sensor.AssetTypeID != (int)_selectedConfigProfile.AssetTypeId) return null;

            return new NameplateData(sensor.AssetProperties);
        }

        /// <summary>
        /// Precedence: the caller's or freshly read version, then the nameplate reading, then the
        /// backend record, then the default for the sensor type. For example, with nothing passed
        /// in and no nameplate read yet, the backend record's version is used.
        /// </summary>
        private string GetFirmwareVersion()
        {
            string firmwareVersion = _parameters.Sensor.FirmwareVersion 
                                             ?? _nameplateResult?.FirmwareVersion 
                                             ?? _sensorInfoResult.Sensor?.FirmwareVersion
                                             ?? _parameters.Sensor.SensorTypeKey.SensorType.GetDefaultFirmwareVersion();

            return firmwareVersion;
        }
        
        /// <summary>
        /// The nameplate prefers the backend one, then the one read from the sensor, then an empty
        /// one, so the result always holds one. The scenario is always AddAsset.
        /// </summary>
        private async Task<CommissioningParameters> BuildResultAsync()
        {
            var result = new CommissioningParameters
            {
                Scenario = Model.Navigation.CommissioningScenario.AddAsset,
                SensorTypeKey = _parameters.Sensor.SensorTypeKey,
                SensorIdentifier = _parameters.Sensor.DeviceID,
                Nameplate = GetBackendNameplate() ?? _nameplateResult?.Nameplate ?? new NameplateData(),
                FirmwareVersion = GetFirmwareVersion(),
                SensorFeatureRequests = _sensorFeatureRequests,
                AuthenticationID = _sensorInfoResult.AuthenticationId,
                ConfigurationProfile = _selectedConfigProfile,
                Asset = _parameters.ExistingAsset,
                Plant = await _plantRepository.GetPlantOfAssetAsync(_parameters.ExistingAsset),
                ResetSensor = _isSensorReset,
                SensorResponse = _sensorInfoResult.Sensor
            };
            
            return result;
        }

        /// <summary>
        /// Adds the current sensor type key and hands the dialog to the flow, which decides how a
        /// retry or cancel continues.
        /// </summary>
        private void ShowRetryDialog(string titleKey, bool networkError, string errorMessage = null)
        {
            var sensorType = _parameters.Sensor.SensorTypeKey;
            _flow.ShowRetryDialog(_popup, _localization, titleKey, networkError, sensorType, errorMessage);
        }
        
        /// <summary>
        /// Input for one run; ExecuteAsync keeps this object, and its Sensor can be changed during
        /// the run.
        /// </summary>
        public class Parameters
        {
            public SensorInformation Sensor { get; set; }
            public AssetExtendedResponse ExistingAsset { get; set; }
            /// <summary>
            /// When set, verification uses it instead of asking the backend.
            /// </summary>
            public SensorInfoResult SensorInfoResult { get; set; }
            /// <summary>
            /// When true, the nameplate is never read from the sensor.
            /// </summary>
            public bool SkipReadingNameplate { get; set; }
        }
        
        /// <summary>
        /// Exactly one of these is called per run, after the flow ends.
        /// </summary>
        public interface ICallback
        {
            void OnSetupSensorForCommissioningSuccess(CommissioningParameters result);
            void OnSetupSensorForCommissioningFail();
        }
    }
}
