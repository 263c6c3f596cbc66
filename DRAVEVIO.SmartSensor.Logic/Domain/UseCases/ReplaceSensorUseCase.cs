/*
 * Replaces the sensor on an existing asset with a new, unassigned device by running a fixed chain
 * of steps through a Flow. The chain reads the new device's firmware and checks its registration,
 * firmware and configuration-profile compatibility, then fetches the old nameplate and writes
 * nameplate, commissioning settings, power saving, sensor config and speed synchronization to the
 * new device, before uploading features and the replacement to the server. Each step starts an
 * inner use case with this object as its callback, and that callback either advances with
 * _flow.Next, ends with _flow.Fail or opens a retry dialog. Steps share state through fields:
 * later conditions and requests read the sensor info, nameplate, config, accumulated features and
 * subscription choice set by earlier ones. The caller learns the outcome only through ICallback,
 * with collected warnings joined into one message on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using FlowTask = DRAVEVIO.SmartSensor.Common.Utils.Flow.FlowTask;
using NetworkUtils = DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Implements each inner use case's callback interface explicitly, so every step's result
    /// arrives here; the flow advances only from these callbacks or from step methods that finish
    /// on their own.
    /// </summary>
    public class ReplaceSensorUseCase : IUseCase<ReplaceSensorUseCase.Parameters, ReplaceSensorUseCase.ICallback>,
        ReadSensorConfigUseCase.ICallback,
        WriteNameplateUseCase.ICallback,
        LoadMeasurementsUseCase.ICallback,
        WriteSensorConfigUseCase.ICallback,
        SetPowerSavingUseCase.ICallback,
        ReadFirmwareVersionUseCase.ICallback,
        SetSynchronizationUseCase.ICallback,
        AddFeatureUseCase.ICallback,
        GetSensorInfoUseCase.ICallback,
        SetupSensorForCommissioningUseCase.ICallback,
        WriteCommissioningSettingsUseCase.ICallback
    {
        /// <summary>
        /// Inner use cases are injected and reused across steps; _getSensorInfoUseCase, for one,
        /// serves both VerifyReplacement and DownloadOldSensorNameplate.
        /// </summary>
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly SetupSensorForCommissioningUseCase _setupSensorForCommissioningUseCase;
        private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
        private readonly ReadFirmwareVersionUseCase _readFirmwareVersionUseCase;
        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;
        private readonly WriteNameplateUseCase _writeNameplateUseCase;
        private readonly SetPowerSavingUseCase _setPowerSavingUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly SetSynchronizationUseCase _setSynchronizationUseCase;
        private readonly GetSensorInfoUseCase _getSensorInfoUseCase;
        private readonly WriteCommissioningSettingsUseCase _writeCommissioningSettingsUseCase;
        /// <summary>
        /// _assetRepo stores the merged asset after a successful replacement; _packageDropRepo
        /// supplies the minimum firmware accepted for the replacement.
        /// </summary>
        private readonly AssetRepository _assetRepo;
        private readonly PackageDropRepository _packageDropRepo;

        /// <summary>
        /// Features gathered from several steps, merged by FeatureKey in AddSensorFeatures and
        /// uploaded together in UploadNewSensorFeatures.
        /// </summary>
        private List<SensorFeatureValueRequest> _sensorFeatures;
        private ICallback _callback;
        /// <summary>
        /// Created anew on every ExecuteAsync call; step methods and callbacks all advance or end
        /// this same instance.
        /// </summary>
        private Flow _flow;
        /// <summary>
        /// Old sensor's asset properties fetched by DownloadOldSensorNameplate; while null,
        /// IsWriteNameplateRequired returns false.
        /// </summary>
        private NameplateData _nameplate;
        private Parameters _parameters;
        /// <summary>
        /// Config read from the new device; its presence gates WriteSensorConfig, which edits it in
        /// place before writing.
        /// </summary>
        private SensorConfigData _sensorConfig;
        /// <summary>
        /// Profile chosen during SetupSensorForCommissioning; its id, or null, is sent with the
        /// replacement request.
        /// </summary>
        private ConfigurationProfile _newSensorConfigurationProfile;
        /// <summary>
        /// Server view of the new sensor set in VerifyReplacement; later steps read its firmware,
        /// properties and subscription, so they rely on that step having succeeded.
        /// </summary>
        private SensorInfoResult _newSensorInfoResult;
        /// <summary>
        /// True keeps the old sensor's subscription; sent as UpdateSubscription in the replacement
        /// request.
        /// </summary>
        private bool _useOldSubscription;
        /// <summary>
        /// Filled by SetSynchronization and the replacement upload, and turned into text by
        /// BuildWarningMessage.
        /// </summary>
        private List<string> _warningList;

        public ReplaceSensorUseCase(
            IApiInvoker apiInvoker,
            IPopupManager popup,
            ILocalization localization,
            SetupSensorForCommissioningUseCase setupSensorForCommissioningUseCase,
            ReadFirmwareVersionUseCase readFirmwareVersionUseCase,
            LoadMeasurementsUseCase loadMeasurementsUseCase,
            WriteNameplateUseCase writeNameplateUseCase,
            SetPowerSavingUseCase setPowerSavingUseCase,
            WriteSensorConfigUseCase writeSensorConfigUseCase,
            ReadSensorConfigUseCase readSensorConfigUseCase,
            AddFeatureUseCase addFeatureUseCase,
            SetSynchronizationUseCase setSynchronizationUseCase,
            GetSensorInfoUseCase getSensorInfoUseCase,
            WriteCommissioningSettingsUseCase writeCommissioningSettingsUseCase,
            AssetRepository assetRepository,
            PackageDropRepository packageDropRepo)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _setupSensorForCommissioningUseCase = setupSensorForCommissioningUseCase;
            _readFirmwareVersionUseCase = readFirmwareVersionUseCase;
            _loadMeasurementsUseCase = loadMeasurementsUseCase;
            _writeNameplateUseCase = writeNameplateUseCase;
            _setPowerSavingUseCase = setPowerSavingUseCase;
            _writeSensorConfigUseCase = writeSensorConfigUseCase;
            _readSensorConfigUseCase = readSensorConfigUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _setSynchronizationUseCase = setSynchronizationUseCase;
            _getSensorInfoUseCase = getSensorInfoUseCase;
            _writeCommissioningSettingsUseCase = writeCommissioningSettingsUseCase;
            _assetRepo = assetRepository;
            _packageDropRepo = packageDropRepo;
        }

        /// <summary>
        /// Resets per-run state, builds the step list and starts it, then returns a completed task
        /// at once; the outcome arrives later through OnSuccess or OnFail. The steps read
        /// _parameters.NewSensor and _parameters.OriginalAsset directly, so parameters must be
        /// supplied even though the argument defaults to null.
        /// </summary>
        public Task ExecuteAsync(Parameters parameters = null, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            // New lists on each run keep features and warnings from an earlier replacement out of
            // this one.
            _sensorFeatures = new List<SensorFeatureValueRequest>();
            _warningList = new List<string>();

            // Order matters because each ExecuteIf condition reads fields filled by earlier steps,
            // e.g. IsWriteSensorConfigRequiredAsync reads _sensorConfig set by ReadSensorConfig.
            // LoadOldSensorMeasurements and ShowMeasurementsWillBeLostPopup exclude each other:
            // the first runs only when the old sensor is in range, the second only when it is out
            // of range and overdue. Disconnect is last and is registered with RunEvenIfFlowFails.
            _flow = Flow.CreateFlow(
                FlowTask.New(ReadFirmwareVersion).ExecuteIf(IsReadFirmwareVersionRequired),
                FlowTask.New(VerifyReplacement), //Check if FW or sensor config profile is supported, error otherwise
                FlowTask.New(DownloadOldSensorNameplate),
                FlowTask.New(SetupSensorForCommissioning),
                FlowTask.New(LoadOldSensorMeasurements).ExecuteIf(IsLoadOldSensorMeasurementsRequired).Optional(),
                FlowTask.New(ShowMeasurementsWillBeLostPopup).ExecuteIf(IsShowMeasurementsWillBeLostPopupRequired),
                FlowTask.New(WriteNameplate).ExecuteIf(IsWriteNameplateRequired),
                FlowTask.New(WriteCommissioningSettings).ExecuteIf(IsWriteCommissioningSettingsRequiredAsync),
                FlowTask.New(SetPowerSaving).ExecuteIf(IsSetPowerSavingRequiredAsync),
                FlowTask.New(ReadSensorConfig).ExecuteIf(IsReadSensorConfigRequiredAsync),
                FlowTask.New(WriteSensorConfig).ExecuteIf(IsWriteSensorConfigRequiredAsync),
                FlowTask.New(SetSynchronization),
                FlowTask.New(AddRunningStateCalibrationFeature).ExecuteIf(IsAddRunningStateCalibrationFeatureRequiredAsync),
                FlowTask.New(ChooseSubscription),
                FlowTask.New(UploadNewSensorFeatures),
                FlowTask.New(UploadSensorReplacement),
                FlowTask.New(Disconnect).RunEvenIfFlowFails());

            // OnSuccess and OnFail are the only places that report to _callback.
            _flow.Start(OnSuccess, OnFail);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Stops the inner use cases that talk to the device; _flow itself is not stopped here.
        /// </summary>
        public void Stop()
        {
            StopUseCases();
        }

        // STEPS

        public class Parameters
        {
            /// <summary>
            /// The asset being kept; source of the nameplate, config, features and subscription
            /// carried to the new device, and the object updated in SaveUpdatedSensorValuesAsync.
            /// </summary>
            public AssetExtendedResponse OriginalAsset { get; set; }
            /// <summary>
            /// The new device; its FirmwareVersion and AuthenticationID are updated during the run
            /// and later written into the asset.
            /// </summary>
            public SensorInformation NewSensor { get; set; }
        }

        // ReadFirmwareVersion

        private async void ReadFirmwareVersion()
        {
            // Reads firmware from the new device without an asset; AutoConnectionClose is false
            // here and in the later writes to the new sensor, and the chain ends with StopUseCases
            // in Disconnect.
            await _popup.ShowProgressAsync(_localization.GetString("SmartSensorEvent_Booting"));
            await _readFirmwareVersionUseCase.ExecuteAsync(new ReadFirmwareVersionUseCase.Parameter
            {
                WithoutAsset = _parameters.NewSensor,
                AutoConnectionClose = false,
                ShowPopups = false,
            }, this);
        }

        private bool IsReadFirmwareVersionRequired()
        {
            // Runs only for sensor types the firmware reader supports; otherwise the
            // FirmwareVersion already on NewSensor is used.
            return _readFirmwareVersionUseCase.IsSupported(_parameters.NewSensor.SensorTypeKey);
        }

        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadSuccess(string firmwareVersion)
        {
            // A null reading keeps the existing FirmwareVersion; the verify methods then fall back
            // to the server-reported version if that is null too.
            if(firmwareVersion!= null) _parameters.NewSensor.FirmwareVersion = firmwareVersion;
            _flow.Next();
        }

        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadFail(string message)
        {
            // Device failures open a retry dialog instead of failing the flow directly.
            ShowRetryDialog("Dialog_Title_Retry_Booting", message: message);
        }

        // VerifyReplacement

        private async void VerifyReplacement()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_VerifyReplacement"));
            // Queries the server about the new device by id and type; the answer arrives in
            // OnGetSensorInfoSuccess or OnGetSensorInfoFail.
            await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters
            {
                SensorId = _parameters.NewSensor.DeviceID,
                SensorType = _parameters.NewSensor.SensorTypeKey.SensorType
            }, this);
        }

        /// <summary>
        /// Checks run in order and the first that fails ends the flow with its message: not
        /// registered, already commissioned, firmware too old, profile unsupported.
        /// _newSensorInfoResult is set first because both verify methods read it. Only when every
        /// check passes is the server's AuthenticationId copied onto NewSensor, which
        /// SaveUpdatedSensorValuesAsync later stores on the asset.
        /// </summary>
        async void GetSensorInfoUseCase.ICallback.OnGetSensorInfoSuccess(SensorInfoResult result)
        {
            _newSensorInfoResult = result;

            if (!_newSensorInfoResult.IsRegistered)
            {
                _flow.Fail(_localization.GetString("Error_SensorNotFound"));
            }
            else if (_newSensorInfoResult.Sensor.IsCommissioned)
            {
                _flow.Fail(_localization.GetString("Error_SensorAlreadyAssigned"));
            }
            else if (!await VerifyFirmwareVersionAsync())
            {
                _flow.Fail(_localization.GetString("Error_OldFirmware"));
            }
            else if (!await VerifyTargetProfileEnabledAsync())
            {
                _flow.Fail(_localization.GetString("Error_ConfigProfileNotSupported"));
            }
            else
            {
                _parameters.NewSensor.AuthenticationID = result.AuthenticationId;
                _flow.Next();
            }
        }

        void GetSensorInfoUseCase.ICallback.OnGetSensorInfoFail(ApiError error)
        {
            // Server lookup failures are flagged as network errors for the retry dialog.
            ShowRetryDialog("Dialog_Title_Retry_Verify_Replacement", isNetworkError: true, message: error.Message);
        }

        /// <summary>
        /// Decides whether the new firmware may replace the old sensor. The repository gives a
        /// minimum version for the old type, old firmware and new type. With no minimum, a type
        /// change returns false at once, while the same type compares the new firmware against the
        /// old asset's firmware. With a minimum, the new firmware is compared against it whatever
        /// the types.
        /// </summary>
        private async Task<bool> VerifyFirmwareVersionAsync()
        {
            var newSensorType = _parameters.NewSensor.SensorTypeKey.SensorType;
            // Prefers the firmware read from the device and falls back to the server's record.
            var newSensorFw = _parameters.NewSensor.FirmwareVersion ?? _newSensorInfoResult.Sensor.FirmwareVersion;
            var oldSensorType = _parameters.OriginalAsset.SensorType;
            var oldSensorFw = _parameters.OriginalAsset.FirmwareVersion;

            var minSupportedFw = await _packageDropRepo.GetMinSupportedReplaceFwVersionAsync(oldSensorType, oldSensorFw, newSensorType);
            if (minSupportedFw == null && !newSensorType.Equals(oldSensorType)) return false;

            // By checking if the newSensorFw is >= than minSupportedFw we also validate the upgrade path to the sensor being replaced
            return NetworkUtils.FirmwareUtils.IsFwNewerOrEquals(newSensorFw, minSupportedFw ?? oldSensorFw, newSensorType);
        }

        /// <summary>
        /// Only the old asset's first configuration profile is checked; the new sensor passes when
        /// its firmware and type support a profile with the same name. An asset with no profile, or
        /// no name match, returns false and VerifyReplacement fails with
        /// Error_ConfigProfileNotSupported.
        /// </summary>
        private async Task<bool> VerifyTargetProfileEnabledAsync()
        {
            var oldConfigProfile = _parameters.OriginalAsset.ConfigurationProfiles.FirstOrDefault();
            if (oldConfigProfile != null)
            {
                var supportedNewConfigProfiles = await FirmwareRepositoryUtils.GetSupportedConfigProfilesAsync(_parameters.NewSensor.FirmwareVersion ?? _newSensorInfoResult.Sensor.FirmwareVersion, _parameters.NewSensor.SensorTypeKey.SensorType);
                var newConfigProfile = supportedNewConfigProfiles?.FirstOrDefault(p => p.ConfigurationProfileName == oldConfigProfile.ConfigurationProfileName);
                if (newConfigProfile != null)
                {
                    return true;
                }
            }

            return false;
        }

        // DownloadOldSensorNameplate

        private async void DownloadOldSensorNameplate()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_DownloadNameplate"));
            // Unlike VerifyReplacement, this calls GetSensorInfoUseCase without a callback and
            // uses the returned result directly, for the old asset's DeviceID.
            var result = await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters
            {
                SensorId = _parameters.OriginalAsset.DeviceID,
                SensorType = _parameters.OriginalAsset.SensorType
            });

            // A missing Sensor is handled as a network failure with retry; the shown message may
            // be null.
            if (result.Sensor != null)
            {
                _nameplate = new NameplateData(result.Sensor.AssetProperties);
                _flow.Next();
            }
            else
            {
                ShowRetryDialog("Dialog_Title_Retry_Download_Nameplate", isNetworkError: true, message: result.Error?.Message);
            }
        }

        // SetupSensorForCommissioning

        private async void SetupSensorForCommissioning()
        {
            // Hands over the server info from VerifyReplacement and the existing asset;
            // SkipReadingNameplate is true, and the nameplate written later is the one from
            // DownloadOldSensorNameplate.
            await _setupSensorForCommissioningUseCase.ExecuteAsync(new SetupSensorForCommissioningUseCase.Parameters
            {
                Sensor = _parameters.NewSensor,
                ExistingAsset = _parameters.OriginalAsset,
                SensorInfoResult = _newSensorInfoResult,
                SkipReadingNameplate = true
            }, this);
        }

        void SetupSensorForCommissioningUseCase.ICallback.OnSetupSensorForCommissioningSuccess(CommissioningParameters result)
        {
            // Flattens the features of every returned request into _sensorFeatures and keeps the
            // chosen profile; a null result adds nothing and leaves the profile null.
            AddSensorFeatures(result?.SensorFeatureRequests?.SelectMany(p => p.Features));
            _newSensorConfigurationProfile = result?.ConfigurationProfile;
            _flow.Next();
        }

        void SetupSensorForCommissioningUseCase.ICallback.OnSetupSensorForCommissioningFail()
        {
            // Ends the flow with no message of its own and offers no retry.
            _flow.Fail();
        }

        // LoadOldSensorMeasurements

        private async void LoadOldSensorMeasurements()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_LoadingMeasurements"));
            // Reads measurements from the old sensor through its asset, passing the old asset's
            // nameplate as NameplateToBeRestored; unlike the writes to the new sensor, it sets
            // AutoConnectionClose to true.
            await _loadMeasurementsUseCase.ExecuteAsync(new LoadMeasurementsUseCase.Parameter
            {
                Asset = _parameters.OriginalAsset,
                SelfTestRequest = false,
                AutoConnectionClose = true,
                MeasurementOnDemand = false,
                NameplateToBeRestored = new NameplateData(_parameters.OriginalAsset.AssetProperties),
                ApplyConnectionImprovementConfig = false,
                ShowPopups = false
            }, this);
        }

        private bool IsLoadOldSensorMeasurementsRequired()
        {
            // Any range other than OutOfRange counts as reachable.
            return _parameters.OriginalAsset.SensorRange != SensorRange.OutOfRange;
        }

        void LoadMeasurementsUseCase.ICallback.OnMeasurementsSuccess(Domain.Sensors.Contracts.Jobs.LoadMeasurements.Result result)
        {
            // The measurements are not kept here; success only advances.
            _flow.Next();
        }

        void LoadMeasurementsUseCase.ICallback.OnMeasurementsFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Load_Measurements", message: message);
        }

        // ShowMeasurementsWillBeLostPopup

        private async void ShowMeasurementsWillBeLostPopup()
        {
            // Cancel fails the flow with the title text; Continue (DialogResult.Ok) advances
            // without the old sensor's measurements.
            await _popup.ShowMessageAsync(_localization.GetString("Title_OldSensorNotInRange"),
                _localization.GetString("Text_ReplaceSensorNotInRange"),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Button_Continue"),
                dialogResult =>
                {
                    if (dialogResult == DialogResult.Ok)
                        _flow.Next();
                    else
                        _flow.Fail(_localization.GetString("Title_OldSensorNotInRange"));
                }, false, true);
        }

        /// <summary>
        /// True only when the old sensor is out of range and its last measurement is older than one
        /// measurement interval. Example: interval feature 30, last measurement 45 minutes ago
        /// gives 45 &gt; 30, so the popup shows; 20 minutes ago gives false and the step is
        /// skipped.
        /// </summary>
        private bool IsShowMeasurementsWillBeLostPopupRequired()
        {
            var currentDate = DateTime.UtcNow;
            var measurementInterval = GetSensorMeasurementInterval();

            return !IsLoadOldSensorMeasurementsRequired() && (currentDate - _parameters.OriginalAsset.LastMeasurementTimeStamp > measurementInterval);
        }

        // WriteNameplate

        private async void WriteNameplate()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_WriteNameplate"));
            // Writes the downloaded old nameplate onto the new device.
            await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
            {
                WithoutAsset = _parameters.NewSensor,
                Nameplate = _nameplate,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        private bool IsWriteNameplateRequired()
        {
            // Needs both a downloaded nameplate and a sensor type the nameplate writer supports.
            return _nameplate != null && _writeNameplateUseCase.IsSupported(_parameters.NewSensor.SensorTypeKey);
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess()
        {
            _flow.Next();
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Write_Nameplate", message: message);
        }
        // WriteCommissioningSettings

        private async void WriteCommissioningSettings()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_WritingCommissioningSettings"));

            // Settings come from the old asset together with the new sensor's server-side
            // properties; the support check builds the same data source.
            await _writeCommissioningSettingsUseCase.ExecuteAsync(new WriteCommissioningSettingsUseCase.Parameter()
            {
                WithoutAsset = _parameters.NewSensor,
                SettingsDataSource = new Parameter.DataSource
                {
                    Asset = _parameters.OriginalAsset,
                    SensorProperties = _newSensorInfoResult.Sensor.Properties
                },
                AutoConnectionClose = false,
                ShowPopups = false
            }, this);
        }

        private async Task<bool> IsWriteCommissioningSettingsRequiredAsync()
        {
            // Decides from the new type, firmware and the same data source, with true as the last
            // argument, whether this step runs.
            return await _writeCommissioningSettingsUseCase.IsSupportedAsync(_parameters.NewSensor.SensorTypeKey, _parameters.NewSensor.FirmwareVersion, new Parameter.DataSource
            {
                Asset = _parameters.OriginalAsset,
                SensorProperties = _newSensorInfoResult.Sensor.Properties
            }, true);
        }

        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsSuccess(Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings.Result result)
        {
            // Merges the returned commissioning features; any same-key feature from an earlier
            // step is replaced.
            AddSensorFeatures(result.SetCommissioningSettingsFeature.Features);
            _flow.Next();
        }

        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsFail(string error)
        {
            ShowRetryDialog("Dialog_Title_Retry_WritingCommissioningSettings", message: error);
        }

        // SetPowerSaving

        private async void SetPowerSaving()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_SetPowerSaving"));
            // Power saving settings come from the old asset, and RequestValuesFromUser is false,
            // so the user is not asked.
            var powerSavingConfig = _parameters.OriginalAsset.GetPowerSavingConfiguration();
                         // UtcOffset is the local time zone's current offset in seconds, e.g.
                         // UTC+02:00 gives 7200.
                         await _setPowerSavingUseCase.ExecuteAsync(new SetPowerSavingUseCase.Parameter
            {
                RequestValuesFromUser = false,
                WithoutAsset = _parameters.NewSensor,
                UtcOffset = (int) TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds,
                PowerSavingConfig = powerSavingConfig,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        private async Task<bool> IsSetPowerSavingRequiredAsync()
        {
            // Needs writer support for the type and a PowerSavingMode feature for the new type and
            // firmware; the async feature check runs only when the first passes.
            var isSetPowerSavingRequired = _setPowerSavingUseCase.IsSupported(_parameters.NewSensor.SensorTypeKey);
            if (isSetPowerSavingRequired) isSetPowerSavingRequired = await HasSensorFeatureAsync("PowerSavingMode");
            return isSetPowerSavingRequired;
        }

        void SetPowerSavingUseCase.ICallback.OnPowerSavingSuccess(SensorFeatureRequest powerSavingFeature)
        {
            AddSensorFeatures(powerSavingFeature?.Features);
            _flow.Next();
        }

        void SetPowerSavingUseCase.ICallback.OnPowerSavingFail()
        {
            ShowRetryDialog("Dialog_Title_Retry_Set_PowerSaving");
        }

        // ReadSensorConfig

        private async void ReadSensorConfig()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadConfig"));
            await _readSensorConfigUseCase.ExecuteAsync(new ReadSensorConfigUseCase.Parameter
            {
                WithoutAsset = _parameters.NewSensor,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        private async Task<bool> IsReadSensorConfigRequiredAsync()
        {
            // Whether the config is read depends on the new type and firmware version.
            return await _readSensorConfigUseCase.IsSupportedAsync(_parameters.NewSensor.SensorTypeKey, _parameters.NewSensor.FirmwareVersion);
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigSuccess(Logic.Domain.Sensors.Contracts.Jobs.ReadConfig.Result result)
        {
            // A null result leaves _sensorConfig null, and IsWriteSensorConfigRequiredAsync then
            // skips WriteSensorConfig.
            _sensorConfig = result?.SensorConfig;
            _flow.Next();
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Read_Config", message: message);
        }

        /// <summary>
        /// Progress text from inner use cases is not used; the popup keeps the text its step
        /// showed.
        /// </summary>
        public void OnCommandProgress(string status)
        {
        }

        // WriteSensorConfig

        private async void WriteSensorConfig()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_WriteConfig"));
            // The config read from the new device is edited in place: the interval comes from the
            // old sensor's SensorMeasurementInterval feature (60 minutes when absent), and the
            // range from the old asset only when the new config already has a range value.
            _sensorConfig.MeasurementInterval = GetSensorMeasurementInterval();
            if(_sensorConfig.Range.HasValue) _sensorConfig.Range = _parameters.OriginalAsset.GetAccelerometerRange();

            await _writeSensorConfigUseCase.ExecuteAsync(new WriteSensorConfigUseCase.Parameter
            {
                WithoutAsset = _parameters.NewSensor,
                SensorConfig = _sensorConfig,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        private async Task<bool> IsWriteSensorConfigRequiredAsync()
        {
            // False when no config was read; write support is checked only when a config exists.
            var isWriteConfigRequired = _sensorConfig != null;
            if (isWriteConfigRequired) isWriteConfigRequired = await _writeSensorConfigUseCase.IsSupportedAsync(_parameters.NewSensor.SensorTypeKey, _parameters.NewSensor.FirmwareVersion);
            return isWriteConfigRequired;
        }

        void WriteSensorConfigUseCase.ICallback.OnWriteConfigSuccess(SensorFeatureRequest configFeature)
        {
            AddSensorFeatures(configFeature?.Features);
            _flow.Next();
        }

        void WriteSensorConfigUseCase.ICallback.OnWriteConfigFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Write_SensorConfig", message: message);
        }

        // SetSynchronization

        private async void SetSynchronization()
        {
            // With a master: a type change only adds a warning, while the same type with support
            // starts the sync use case and returns early, because its callback advances; the same
            // type without support adds nothing. Without a master but with EnableSpeedSync set,
            // only a warning is added. Every path that doesn't start the sync advances here.
            if (HasMasterSensor())
            {
                if (IsAdvancedReplacement())
                {
                    AddWarning(_localization.GetString("ReplaceSensorWarning_SynchronizeSpeedPump"));
                }
                else if (await IsSetSynchronizationRequiredAsync())
                {
                    ExecuteSetSynchronizationUseCase();
                    return;
                }
            }
            else if (HasSlaveSensor())
            {
                AddWarning(_localization.GetString("ReplaceSensorWarning_SynchronizeSpeed"));
            }

            _flow.Next();
        }

        private async void ExecuteSetSynchronizationUseCase()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_EnableSpeedSync"));
            // Enables sync on the new device, pointing at the master recorded on the old asset;
            // identifier or MAC is null when the feature is missing.
            await _setSynchronizationUseCase.ExecuteAsync(new SetSynchronizationUseCase.Parameter
            {
                WithoutAsset = _parameters.NewSensor,
                Enable = true,
                MasterSensorIdentifier = _parameters.OriginalAsset.GetFeature("MasterMotorSensorIdentifier")?.FeatureValue?.ToString(),
                MasterSensorMAC = _parameters.OriginalAsset.GetFeature("MasterMotorMAC")?.FeatureValue?.ToString(),
                AutoConnectionClose = false,
                ShowPopups = false
            }, this);
        }

        private async Task<bool> IsSetSynchronizationRequiredAsync()
        {
            return await _setSynchronizationUseCase.IsSupportedAsync(_parameters.NewSensor.SensorTypeKey, _parameters.NewSensor.FirmwareVersion);
        }

        void SetSynchronizationUseCase.ICallback.OnSetSynchronizationSuccess(SensorFeatureRequest synchronizationFeature)
        {
            AddSensorFeatures(synchronizationFeature?.Features);
            _flow.Next();
        }

        void SetSynchronizationUseCase.ICallback.OnSetSynchronizationFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Enable_SpeedSync", message: message);
        }

        private bool HasMasterSensor()
        {
            // A master exists when the old asset's MasterMotorSensorIdentifier feature has a
            // non-empty value.
            var masterSensorIdentifier = _parameters.OriginalAsset.GetFeature("MasterMotorSensorIdentifier")?.FeatureValue?.ToString();
            return !string.IsNullOrEmpty(masterSensorIdentifier);
        }

        private bool HasSlaveSensor()
        {
            // Reads the old asset's EnableSpeedSync feature as text and parses it as a boolean.
            var isSlave = _parameters.OriginalAsset.GetFeature("EnableSpeedSync")?.FeatureValue?.ToString();
            return isSlave.ParseBoolean();
        }

        // AddRunningStateCalibrationFeature

        private void AddRunningStateCalibrationFeature()
        {
            // Copies the old sensor's RunningStateCalibration features, stamps them with the
            // current UTC time and merges them for upload; this step ends synchronously.
            var runningStateCalibrationFeatures = _parameters.OriginalAsset.Sensor.Features.Where(p => p.FeatureKey.Equals("RunningStateCalibration"));
            runningStateCalibrationFeatures.Foreach(p => p.TimeStamp = DateTime.UtcNow);
            AddSensorFeatures(runningStateCalibrationFeatures);
            _flow.Next();
        }

        private async Task<bool> IsAddRunningStateCalibrationFeatureRequiredAsync()
        {
            // Runs only when the new type and firmware support RunningStateCalibration.
            return await HasSensorFeatureAsync("RunningStateCalibration");
        }

        // ChooseSubscription

        private async void ChooseSubscription()
        {
            // A basic old subscription keeps the new sensor's one (_useOldSubscription false);
            // otherwise a basic new one keeps the old (true). When both are basic, the first
            // branch wins. Only when neither is basic is the user asked; the dialog callback
            // stores the choice, ignores its first argument and advances.
            if (_parameters.OriginalAsset.Sensor.Subscription.IsBasicSubscription)
            {
                _useOldSubscription = false;
                _flow.Next();
            }
            else if (_newSensorInfoResult.Sensor.Subscription.IsBasicSubscription)
            {
                _useOldSubscription = true;
                _flow.Next();
            }
            else
            {
                await _popup.ShowChooseSubscriptionAsync(
                    _parameters.OriginalAsset.Sensor.Subscription,
                    _newSensorInfoResult.Sensor.Subscription,
                    (result, useOldSubscription) =>
                    {
                        _useOldSubscription = useOldSubscription;
                        _flow.Next();
                    });
            }
        }

        // UploadNewSensorFeatures

        private async void UploadNewSensorFeatures()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_Uploading"));

            // With no collected features the step advances without a server call; otherwise a copy
            // of the list is sent under the old asset's UniqueID and the new DeviceID.
            if (_sensorFeatures.Any())
            {
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    WithoutAsset = _parameters.NewSensor,
                    FeatureRequest = new SensorFeatureRequest
                    {
                        UniqueId = _parameters.OriginalAsset.UniqueID,
                        SensorIdentifier = _parameters.NewSensor.DeviceID,
                        Features = _sensorFeatures.ToList()
                    }
                }, this);
            }
            else
            {
                _flow.Next();
            }
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            // The returned features are not used; success only advances.
            _flow.Next();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            ShowRetryDialog("Dialog_Title_Retry_Upload_New_Sensor_Features", isNetworkError: true, message: error.Message);
        }

        // UploadSensorReplacement

        private async void UploadSensorReplacement()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_Uploading"));
            // Carries the new device id, its type as the enum's int value, the subscription choice
            // and one profile id, which is null when setup produced no profile.
            var replaceRequest = new SensorReplaceRequest
            {
                SensorIdentifier = _parameters.NewSensor.DeviceID,
                SensorTypeId = (int)_parameters.NewSensor.SensorTypeKey.SensorType,
                UpdateSubscription = _useOldSubscription,
                FirmwareVersion = _parameters.NewSensor.FirmwareVersion,
                ConfigurationProfileIDs = new List<int?> { _newSensorConfigurationProfile?.ConfigurationProfileId }
            };

            // On success the warnings are added before the local save, so BuildWarningMessage
            // includes them, and the flow advances only after the save completes; failure opens a
            // network retry dialog.
            await _apiInvoker.InvokeAsync(AssetApi
                .ReplaceSensor(_parameters.OriginalAsset.AssetID, replaceRequest)
                .OnSuccess(async updatedAsset =>
                {
                    if (IsAdvancedReplacement()) AddWarning(_localization.GetString("ReplaceSensorWarning_AdvancedReplacement"));
                    if (_parameters.NewSensor.SensorTypeKey.Equals(SensorTypeKey.SmartSensor)) AddWarning(_localization.GetString("ReplaceSensorWarning_DirectionCalibration"));
                    await SaveUpdatedSensorValuesAsync(updatedAsset);
                    _flow.Next();
                })
                .OnFailure(error =>
                {
                    ShowRetryDialog("Dialog_Title_Retry_Upload_Sensor_Replacement", isNetworkError: true, message: error.Message);
                }));
        }

        /// <summary>
        /// Writes into the asset from Parameters: identity and authentication come from NewSensor,
        /// while firmware, sensor, type, battery, profiles and measurements come from the server's
        /// response. Other asset data keeps its old values, and the merged asset is then stored
        /// through _assetRepo.
        /// </summary>
        private async Task SaveUpdatedSensorValuesAsync(AssetExtendedResponse updatedAsset)
        {
            // The changeable properties according to the PUT sensors/{id}/setup are restored in the asset
            var newAsset = _parameters.OriginalAsset;
            newAsset.DeviceID = _parameters.NewSensor.DeviceID;
            newAsset.AuthenticationID = _parameters.NewSensor.AuthenticationID;
            newAsset.AuthenticationPassKey = _parameters.NewSensor.AuthenticationPassKey;
            newAsset.FirmwareUpdate = updatedAsset.FirmwareUpdate;
            newAsset.FirmwareVersion = updatedAsset.FirmwareVersion;
            newAsset.Sensor = updatedAsset.Sensor;
            newAsset.SensorType = updatedAsset.SensorType;
            newAsset.BatteryLevel = updatedAsset.BatteryLevel;
            newAsset.ConfigurationProfiles = updatedAsset.ConfigurationProfiles;
            newAsset.Measurements = updatedAsset.Measurements;

            await _assetRepo.PutAsync(newAsset);
        }

        // DISCONNECT

        private void Disconnect()
        {
            // Last step; stops the inner use cases and advances so the flow can complete.
            StopUseCases();
            _flow.Next();
        }

        private void StopUseCases()
        {
            // GetSensorInfo, LoadMeasurements, AddFeature and SetupSensorForCommissioning are not
            // stopped here.
            _readFirmwareVersionUseCase.Stop();
            _readSensorConfigUseCase.Stop();
            _writeNameplateUseCase.Stop();
            _setPowerSavingUseCase.Stop();
            _writeSensorConfigUseCase.Stop();
            _setSynchronizationUseCase.Stop();
            _writeCommissioningSettingsUseCase.Stop();
        }

        // AUX

        public interface ICallback
        {
            /// <summary>
            /// Success carries the warning text, null when there are no warnings; error carries the
            /// failure reason as text.
            /// </summary>
            void OnReplaceSensorSuccess(string warningMessage);
            void OnReplaceSensorError(string error);
        }

        private void OnSuccess()
        {
            // Runs once the whole flow completes; nothing is reported when no callback was given.
            _callback?.OnReplaceSensorSuccess(BuildWarningMessage());
        }

        private void OnFail(object obj)
        {
            // Receives what the flow failed with, e.g. a localized string from
            // OnGetSensorInfoSuccess, and passes on its text; a null object gives null.
            _callback?.OnReplaceSensorError(obj?.ToString());
        }

        private TimeSpan GetSensorMeasurementInterval()
        {
            // The old sensor's SensorMeasurementInterval feature holds minutes, e.g. a value of 15
            // gives 15 minutes. Without the feature, or without a sensor or features list, the
            // default is 60 minutes.
            var sensorMeasurementIntervalFeature = _parameters.OriginalAsset.Sensor?.Features?.FirstOrDefault(p => p.FeatureKey == "SensorMeasurementInterval");
            if (sensorMeasurementIntervalFeature != null)
            {
                var measurementInterval = (sensorMeasurementIntervalFeature.FeatureValue).ToString().ParseDouble();
                return TimeSpan.FromMinutes(measurementInterval);
            }

            return TimeSpan.FromMinutes(60);
        }

        private async Task<bool> HasSensorFeatureAsync(string sensorFeatureKey)
        {
            // Support is judged from the new sensor's type and firmware version, not the old
            // asset's.
            return await SensorFeatureUtils.HasFeatureAsync(_parameters.NewSensor.SensorTypeKey.SensorType, _parameters.NewSensor.FirmwareVersion, sensorFeatureKey);
        }

        private void AddSensorFeatures(IEnumerable<SensorFeatureValueRequest> features)
        {
            if (features != null)
            {
                // Null entries are dropped, then each existing entry sharing a FeatureKey with a
                // new one is removed before the new ones are appended, so the latest step wins.
                // Example: if setup added PowerSavingMode and SetPowerSaving returns it again,
                // only the second remains, at the end of the list.
                var newValues = features.Where(p => p != null);
                _sensorFeatures.Remove(p1 => newValues.Any(p2 => p1.FeatureKey == p2.FeatureKey));
                _sensorFeatures.AddAll(newValues);
            }
        }

        private void ShowRetryDialog(string titleKey, bool isNetworkError = false, string message = null)
        {
            // Every retry dialog goes through the flow with the new sensor's type key, and the
            // message is passed as the abort message.
            var sensorTypeKey = _parameters.NewSensor.SensorTypeKey;
            _flow.ShowRetryDialog(_popup, _localization, titleKey, isNetworkError, sensorTypeKey: sensorTypeKey, abortMessage: message);
        }

        private void AddWarning(string warning)
        {
            _warningList.Add(warning);
        }

        private string BuildWarningMessage()
        {
            if (_warningList.Any())
            {
                // Example: warnings A and B give the subtitle, a blank line, "‣ A", a blank line,
                // "‣ B"; with no warnings the result is null.
                var message = _localization.GetString("ReplaceSensorWarning_Subtitle") + Environment.NewLine + Environment.NewLine;
                return message + "‣ " + string.Join(Environment.NewLine + Environment.NewLine + "‣ ", _warningList);
            }

            return null;
        }
        private bool IsAdvancedReplacement()
        {
            // A change of sensor type; it blocks synchronization and adds a warning after upload.
            return _parameters.OriginalAsset.SensorType != _parameters.NewSensor.SensorTypeKey.SensorType;
        }
    }
}
