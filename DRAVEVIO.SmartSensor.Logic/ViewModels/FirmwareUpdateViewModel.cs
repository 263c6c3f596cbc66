/*
 * Runs a sensor firmware update as one fixed sequence of asynchronous steps. It loads the firmware
 * file, backs up measurements, config and passkey, optionally prepares and writes a bootloader,
 * writes the firmware and waits for the sensor to reconnect. It then checks the new version,
 * restores the saved data and uploads fresh sensor values. The sequence is a Flow built and
 * started in OnCreate: each step method starts one use case with this object as its callback, and
 * the matching callback either advances the flow with Next, ends it with Fail, or shows a retry
 * dialog through ShowRetryPopup. Fields carry data between steps and record which stages finished;
 * those flags choose the retry message and decide whether the final popup reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.AddFeature;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteSensorConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Microsoft.Extensions.Logging;
using static DRAVEVIO.SmartSensor.Common.Utils.Flow.FlowTask;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Implements every use case's ICallback itself, so each ExecuteAsync call passes this and the
    /// step's outcome returns through the explicit interface methods below, which are the only
    /// places most steps advance or stop the flow.
    /// </summary>
    public class FirmwareUpdateViewModel : PageBaseViewModel,
        LoadMeasurementsUseCase.ICallback,
        ReadSensorConfigUseCase.ICallback,
        WriteFirmwareUseCase.ICallback,
        WriteSensorConfigUseCase.ICallback,
        WriteNameplateUseCase.ICallback,
        ScanAndConnectSensorUseCase.ICallback,
        ReadSensorValuesUseCase.ICallback,
        AddFeatureUseCase.ICallback, 
        WriteTimeUseCase.ICallback, 
        ResetSensorDataUseCase.ICallback,
        ReadFirmwareVersionUseCase.ICallback, 
        ActivateBootloaderModeUseCase.ICallback, 
        WritePasswordUseCase.ICallback,
        PostPasswordUseCase.ICallback
    {
        /// <summary>
        /// Each use case is started by one step method with this object as its callback. The two
        /// repositories supply the firmware file and its details to GetFwFile.
        /// </summary>
        private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
        private readonly WriteFirmwareUseCase _writeFirmwareUseCase;
        private readonly WriteNameplateUseCase _writeNameplateUseCase;
        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;
        private readonly ActivateBootloaderModeUseCase _activateBootloaderModeUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;
        private readonly WriteTimeUseCase _writeTimeUseCase;
        private readonly ScanAndConnectSensorUseCase _scanAndConnectSensorUseCase;
        private readonly ReadSensorValuesUseCase _readSensorValuesUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly ResetSensorDataUseCase _resetSensorUseCase;
        private readonly ReadFirmwareVersionUseCase _readFirmwareVersionUseCase;
        private readonly PostFirmwareVersionUseCase _postFirmwareVersionUseCase;
        private readonly FirmwareFileRepository _firmwareFileRepository;
        private readonly FirmwareDetailsRepository _firmwareDetailsRepository;
        private readonly WritePasswordUseCase _writePasswordUseCase;
        private readonly PostPasswordUseCase _postPasswordUseCase;

        public FirmwareUpdateViewModel(
            LoadMeasurementsUseCase loadMeasurementsUseCase, 
            WriteFirmwareUseCase writeFirmwareUseCase, 
            WriteNameplateUseCase writeNameplateUseCase, 
            ReadSensorConfigUseCase readSensorConfigUseCase, 
            ActivateBootloaderModeUseCase activateBootloaderModeUseCase, 
            WriteSensorConfigUseCase writeSensorConfigUseCase, 
            WriteTimeUseCase writeTimeUseCase, 
            ScanAndConnectSensorUseCase scanAndConnectSensorUseCase, 
            ReadSensorValuesUseCase readSensorValuesUseCase, 
            AddFeatureUseCase addFeatureUseCase, 
            ResetSensorDataUseCase resetSensorDataUseCase, 
            ReadFirmwareVersionUseCase readFirmwareVersionUseCase, 
            PostFirmwareVersionUseCase postFirmwareVersionUseCase,
            WritePasswordUseCase changePasswordUseCase,
            PostPasswordUseCase postPasswordUseCase,
            FirmwareFileRepository firmwareFileRepository, 
            FirmwareDetailsRepository firmwareDetailsRepository) : base(false)
        {
            _loadMeasurementsUseCase = loadMeasurementsUseCase;
            _writeFirmwareUseCase = writeFirmwareUseCase;
            _writeNameplateUseCase = writeNameplateUseCase;
            _readSensorConfigUseCase = readSensorConfigUseCase;
            _activateBootloaderModeUseCase = activateBootloaderModeUseCase;
            _writeSensorConfigUseCase = writeSensorConfigUseCase;
            _writeTimeUseCase = writeTimeUseCase;
            _scanAndConnectSensorUseCase = scanAndConnectSensorUseCase;
            _readSensorValuesUseCase = readSensorValuesUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _resetSensorUseCase = resetSensorDataUseCase;
            _readFirmwareVersionUseCase = readFirmwareVersionUseCase;
            _postFirmwareVersionUseCase = postFirmwareVersionUseCase;
            _firmwareFileRepository = firmwareFileRepository;
            _firmwareDetailsRepository = firmwareDetailsRepository;
            // The injected changePasswordUseCase becomes the write-password use case that
            // RestorePasskey runs.
            _writePasswordUseCase = changePasswordUseCase;
            _postPasswordUseCase = postPasswordUseCase;
        }
        #region UI properties      
        public double UpdateProgressPercentage
        {
            get => Get<double>();
            set => Set(value);
        }
        public string UpdateStatusText
        {
            get => Get<string>();
            set => Set(value);
        }
        public UpdateFirmwareState UpdateState
        {
            get => Get<UpdateFirmwareState>();
            set => Set(value);
        }
        public AssetTypeId AssetType
        {
            get => Get<AssetTypeId>();
            set => Set(value);
        }
        #endregion

        #region Fields
        /// <summary>
        /// Created and started in OnCreate. Every step and callback drives it through Next, Fail or
        /// ShowRetryDialog, so it must exist before any step runs.
        /// </summary>
        private Common.Utils.Flow.Flow _firmwareUpdateFlow;
        /// <summary>
        /// Navigation data. Its SensorInfo passkey fields are changed in place by
        /// ResetPasskeyForRebooting and OnWritePasswordSuccess, so later predicates see those
        /// changes.
        /// </summary>
        private Parameters _parameters;
        private FirmwareFileResponse _firmwareFile;
        /// <summary>
        /// The kinds of sensor data the new firmware clears, set by GetFwFile; the Is...Required
        /// predicates read it to decide which backup and restore steps run.
        /// </summary>
        private IEnumerable<FirmwareUpdateClearFlag> _clearFlags;
        /// <summary>
        /// Set once the user confirms leaving; from then on ShowRetryPopup and CompleteFlow show
        /// nothing.
        /// </summary>
        private bool _isCancelled;
        /// <summary>
        /// True while the bootloader is being written, false for the main firmware; it routes state
        /// callbacks and feeds IsBootloaderRebootRequired.
        /// </summary>
        private bool _isWritingBootloader;
        private bool _isBootloaderModeActivated;
        private string _targetFirmwareVersion;
        private SensorFeatureRequest _sensorFeatureRequest;
        /// <summary>
        /// From ReadMeasurements; supplies the version for CheckIfFwVersionMatching and the
        /// nameplate for RestoreNameplate.
        /// </summary>
        private LoadMeasurements.Result _cachedMeasurementResult;
        /// <summary>
        /// The first ReadSensorConfig result, taken before any firmware is written.
        /// </summary>
        private SensorConfigData _cachedSensorConfig;
        /// <summary>
        /// The second ReadSensorConfig result merged with values from the first;
        /// RestoreSensorConfig writes it.
        /// </summary>
        private SensorConfigData _sensorConfigToBeWritten;
        /// <summary>
        /// Credentials saved by ResetPasskeyForRebooting so RestorePasskey can write them back
        /// after the update.
        /// </summary>
        private string _cachedAuthPasskey;
        private string _cachedAuthId;

        /// <summary>
        /// Read by IsRestorePasskeyFailed to decide whether UploadDefaultPasskey runs.
        /// </summary>
        private bool _restorePasskeySuccess;
        
        /// <summary>
        /// Stage markers set by OnEnd hooks in the flow; ShowRetryPopup and CompleteFlow read them.
        /// </summary>
        private bool _writeFwDone;
        /// <summary>
        /// Nullable outcomes: null means the check or erase never ran, which CompleteFlow treats
        /// differently from false.
        /// </summary>
        private bool? _fwUpdateConfirmed;
        private bool _bootAfterWriteFwDone;
        private bool? _eraseTrendDone;
        #endregion
        #region Overrides
        /// <summary>
        /// Reads the navigation data, then builds the flow and starts it with the completion and
        /// failure handlers.
        /// </summary>
        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // The as cast yields null for any other type, and the next line dereferences it, so
            // callers must pass a Parameters instance.
            _parameters = navigationData as Parameters;
            AssetType = _parameters.SensorInfo.SensorTypeKey.AssetType;

            // Null when the sensor info has no pending update; the version check and progress text
            // then compare against or show null.
            _targetFirmwareVersion = _parameters.SensorInfo.FirmwareUpdate?.UpdateFirmwareVersion;
            _firmwareUpdateFlow = FirmwareUpdateFlow();

            _firmwareUpdateFlow.Start(OnFlowCompleted, OnFlowBroken);
        }

        /// <summary>
        /// Calls Stop on the listed use cases as the page is torn down.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            _loadMeasurementsUseCase.Stop();
            _writeFirmwareUseCase.Stop();
            _writeNameplateUseCase.Stop();
            _readSensorConfigUseCase.Stop();
            _writeTimeUseCase.Stop();
            _writeSensorConfigUseCase.Stop();
            _scanAndConnectSensorUseCase.Stop();
            _resetSensorUseCase.Stop();
            _readFirmwareVersionUseCase.Stop();
            _activateBootloaderModeUseCase.Stop();
        }

        /// <summary>
        /// Either informs the user that cancelling is blocked or asks for confirmation before
        /// leaving.
        /// </summary>
        public override async void OnBackRequested()
        {
            // When cancelling is blocked only an OK message is shown and the page stays, so the
            // flow keeps running.
            if (!IsCancelAllowed())
            {
                await Popup.ShowMessageAsync(null, Localization.GetString("FirmwareUpdate_CancelNotAllowed"), null, Localization.GetString("Button_Ok"));
            }
            else
            {
                await Popup.ShowMessageAsync(null, Localization.GetString("FirmwareUpdate_CloseText"),
                Localization.GetString("Button_No"), Localization.GetString("Button_Yes"), result =>
                {
                    if (result == DialogResult.Ok)
                    {
                        // Set before navigating back so any callback still in flight hits the
                        // _isCancelled guards and shows no retry or result popup.
                        _isCancelled = true;
                        base.OnBackRequested();
                    }
                });
            }
        }
        #endregion

        #region Flow
        /// <summary>
        /// Steps run in the listed order, each guarded by its ExecuteIf predicate. The order
        /// matters: measurements, config and passkey are cached before WriteFirmwareFile, and the
        /// restore steps after it read those caches. ReadSensorConfig appears twice, so
        /// OnReadConfigSuccess can tell the pre-update read from the post-update one.
        /// WaitForRebooting appears three times; only the one after UploadNewFwVersionToBackend
        /// sets _bootAfterWriteFwDone. The erase predicate guards both EraseTrendData and the
        /// reboot wait after it, so the two run together or not at all.
        /// </summary>
        private Common.Utils.Flow.Flow FirmwareUpdateFlow()
        {
            return Common.Utils.Flow.Flow.CreateFlow(
                New(GetFwFile),
                New(ReadMeasurements).ExecuteIf(IsSensorCommissioned),
                New(CheckIfFwVersionMatching).ExecuteIf(IsSensorCommissioned),
                New(ReadSensorConfig).ExecuteIf(IsReadConfigRequired),
                New(ActivateBootloaderMode).ExecuteIf(IsActivateBootloaderRequired),
                New(WriteBootloader).ExecuteIf(IsWriteBootloaderRequiredAsync),
                New(WaitForRebooting).ExecuteIf(IsBootloaderRebootRequired),
                New(WriteFirmwareFile).OnEnd(() => _writeFwDone = true),
                New(ResetPasskeyForRebooting).ExecuteIf(IsResetPasskeyRequired),
                New(UploadNewFwVersionToBackend),
                New(WaitForRebooting).OnEnd(() => _bootAfterWriteFwDone = true),
                New(CheckFirmwareWasUpdated),
                New(EraseTrendData).ExecuteIf(IsEraseTrendDataRequiredAsync),
                New(WaitForRebooting).ExecuteIf(IsEraseTrendDataRequiredAsync),
                New(RestorePasskey).ExecuteIf(IsRestorePasskeyRequired).Optional(),
                New(UploadDefaultPasskey).ExecuteIf(IsRestorePasskeyFailed).Optional().RunEvenIfFlowFails(),
                New(RestoreNameplate).ExecuteIf(IsRestoreNameplateRequired).Optional(),
                    New(ReadSensorConfig).ExecuteIf(IsReadConfigRequired).Optional(),
                New(RestoreSensorConfig).ExecuteIf(IsRestoreConfigRequired).Optional(),                
                New(RestoreTime).ExecuteIf(IsRestoreTimeRequired).Optional(),
                New(ReadSensorValues).Optional(),
                New(UploadSensorValues).ExecuteIf(IsUploadSensorValuesRequired).Optional()
            );
        }
        #endregion

        #region GetFwFile
        /// <summary>
        /// Loads the firmware file and its details by the pending firmware id, and derives the
        /// clear flags from them.
        /// </summary>
        private async void GetFwFile()
        {
            // Both lookups need the id. Without it the block is skipped and the null check below
            // fails the flow.
            if (_parameters?.SensorInfo.FirmwareUpdate?.UpdateFirmwareID is int firmwareId)
            {
                _firmwareFile = await _firmwareFileRepository.FindAsync(p => p.FirmwareId == firmwareId);
                var firmwareDetails = await _firmwareDetailsRepository.FindAsync(p => p.FirmwareID == firmwareId);

                if (_firmwareFile != null)
                {
                    // The firmware utilities are resolved by the sensor type key; the clear flags
                    // they return drive every later Is...Required check.
                    var fwUtils = DependencyManager.ResolveKeyed<ISensorFirmwareUtils>(_parameters.SensorInfo.SensorTypeKey);
                    _clearFlags = fwUtils?.GetFirmwareUpdateClearFlags(_firmwareFile, firmwareDetails);
                    _firmwareUpdateFlow.Next();
                }
            }

            // Covers both a missing id and an id with no stored file; Fail has no reason, so
            // CompleteFlow falls back to the generic failure text.
            if (_firmwareFile == null)
            {
                _firmwareUpdateFlow.Fail();
            }
        }

        #endregion

        #region ReadVersion
        /// <summary>
        /// Runs only for commissioned sensors, so _parameters.Asset is non-null here. The
        /// connection stays open for the following steps.
        /// </summary>
        private async void ReadMeasurements()
        {
            UpdateState = UpdateFirmwareState.ReadingMeasurements;
            UpdateFirmwareStateAndText(State.Connecting);
            await _loadMeasurementsUseCase.ExecuteAsync(new LoadMeasurementsUseCase.Parameter
            {
                Asset = _parameters.Asset,
                NameplateToBeRestored = new NameplateData(_parameters.Asset.AssetProperties),
                SelfTestRequest = false,
                AutoConnectionClose = false,
                ShowPopups = false,
                MeasurementOnDemand = false // it means that measurement values and the latest firmware version are taken from cache and no measurement is started
            }, this);
            
        }

        /// <summary>
        /// Shows progress text only when it contains a digit. For example, "Block 3 of 10" becomes
        /// "Block 3 of 10...", while null or digit-free text leaves the previous status unchanged.
        /// </summary>
        public void OnCommandProgress(string newStatus)
        {
            if (newStatus != null && Regex.IsMatch(newStatus, @"\d"))
                UpdateStatusText = newStatus + "...";
        }

        /// <summary>
        /// Caches the result for the version check and nameplate restore before moving on.
        /// </summary>
        void LoadMeasurementsUseCase.ICallback.OnMeasurementsSuccess(LoadMeasurements.Result result)
        {
            _cachedMeasurementResult = result;
            _firmwareUpdateFlow.Next();
        }

        /// <summary>
        /// Offers a retry with the use case's message as detail.
        /// </summary>
        void LoadMeasurementsUseCase.ICallback.OnMeasurementsFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Load_Measurement", message);
        }
        #endregion
        #region Check if fw is matching
        /// <summary>
        /// Compares the firmware version on record with the one the sensor reported before anything
        /// is written.
        /// </summary>
        private async void CheckIfFwVersionMatching()
        {
            var firmwareVersion = _cachedMeasurementResult?.FirmwareVersion;

            Logger.Log($"Known.FirmwareVersion={_parameters.SensorInfo.FirmwareVersion} Sensor.FirmwareVersion={firmwareVersion}", LogLevel.Debug);
            // Example: on record "8.3", sensor "8.4". The sensor's "8.4" is posted to the backend
            // to correct the record, then the flow fails with the mismatch text and no firmware is
            // written.
            if (_parameters.SensorInfo.FirmwareVersion.Equals(firmwareVersion))
            {
                _firmwareUpdateFlow.Next();
            }
            else
            {
                await PostFirmwareVersionAsync(firmwareVersion);
                _firmwareUpdateFlow.Fail(Localization.GetString("FirmwareUpdate_FirmwareVersionMismatch"));
            }
        }
        #endregion      
        #region ReadSensorConfig
        /// <summary>
        /// Runs once before the firmware write and once after the restore of the nameplate;
        /// OnReadConfigSuccess tells the two apart by whether _cachedSensorConfig is already set.
        /// </summary>
        private async void ReadSensorConfig()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_ReadingSensorConfig");
            UpdateState = UpdateFirmwareState.ReadingSensorConfig;

            await _readSensorConfigUseCase.ExecuteAsync(new ReadSensorConfigUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                AutoConnectionClose = false,
                ShowPopups = false
            }, this);
        }

        /// <summary>
        /// True only when the firmware clears tag config and the sensor type supports reading it.
        /// The same result gates both reads and, through IsRestoreConfigRequired, the write.
        /// </summary>
        private bool IsReadConfigRequired()
        {
            return _clearFlags.Contains(FirmwareUpdateClearFlag.TagConfig) && _readSensorConfigUseCase.IsSupported(_parameters?.SensorInfo?.SensorTypeKey);
        }

        /// <summary>
        /// First call: stores the config as the backup. Second call: builds the config to write
        /// back.
        /// </summary>
        void ReadSensorConfigUseCase.ICallback.OnReadConfigSuccess(ReadConfig.Result result)
        {
            if (_cachedSensorConfig == null)
            {
                _cachedSensorConfig = result.SensorConfig;
            }
            else //Software v8: after reading sensor config we have to write back same values as originally read, except counters
            {
                // The fresh post-update config is the base. Only the measurement interval and the
                // two counters are copied from the pre-update read; every other field keeps its
                // post-update value.
                _sensorConfigToBeWritten = result.SensorConfig;
                _sensorConfigToBeWritten.MeasurementInterval = _cachedSensorConfig.MeasurementInterval;
                _sensorConfigToBeWritten.TagUptimeCount = _cachedSensorConfig.TagUptimeCount;
                _sensorConfigToBeWritten.TagLifetimeCount = _cachedSensorConfig.TagLifetimeCount;
            }
            _firmwareUpdateFlow.Next();
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Read_Config", message);
        }
        #endregion
        #region ActivateBootloaderMode
        /// <summary>
        /// Sets the activation flag before running the use case, so the bootloader texts and
        /// IsBootloaderRebootRequired already see it. This use case closes the connection when it
        /// ends.
        /// </summary>
        private async void ActivateBootloaderMode()
        {
            _isBootloaderModeActivated = true;
            UpdateStatusText = Localization.GetString("FirmwareUpdate_ActivateBootloaderMode");
            UpdateState = UpdateFirmwareState.ReadingSensorConfig;

            await _activateBootloaderModeUseCase.ExecuteAsync(new ActivateBootloaderModeUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                ShowPopups = false,
                AutoConnectionClose = true
            }, this);
        }

        /// <summary>
        /// Depends only on the sensor type, so it runs whenever the type supports it.
        /// </summary>
        private bool IsActivateBootloaderRequired()
        {
            return _activateBootloaderModeUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey);
        }

        async void ActivateBootloaderModeUseCase.ICallback.OnActivateBootloaderModeSuccess()
        {
            //Device needs "a little bit" time to reboot since flash usage has changed which takes couple of 100ms normally, but sometimes needs up to 10s...
            await Task.Delay(15 * 1000);
            _firmwareUpdateFlow.Next();
        }

        void ActivateBootloaderModeUseCase.ICallback.OnActivateBootloaderModeFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Activate_BootloaderMode", message);
        }
        #endregion

        #region Write Bootloader
        /// <summary>
        /// Sets _isWritingBootloader before starting, so the shared state callbacks pick the
        /// bootloader texts and OnFirmwareUpdateSuccess keeps the activation flag.
        /// </summary>
        private void WriteBootloader()
        {
            Logger.Log("Writing bootloader has been started...", LogLevel.Debug);
            _isWritingBootloader = true;
            ExecuteWriteFirmwareUseCase(isBootloader: true);
        }

        /// <summary>
        /// Asks the write use case whether this sensor supports a bootloader write (second argument
        /// true).
        /// </summary>
        private async Task<bool> IsWriteBootloaderRequiredAsync()
        {
            return await _writeFirmwareUseCase.IsSupportedAsync(_parameters.SensorInfo, true);
        }

        /// <summary>
        /// The reboot wait is needed only when a bootloader was written without bootloader mode.
        /// Example: when activation ran, _isBootloaderModeActivated is true, so this returns false
        /// and WriteFirmwareFile follows directly.
        /// </summary>
        private bool IsBootloaderRebootRequired()
        {
            return _isWritingBootloader && !_isBootloaderModeActivated;
        }

        /// <summary>
        /// The text depends on the activation flag: bootloader texts when bootloader mode was
        /// activated, flash-loader texts otherwise. Any state other than Connecting is shown as
        /// Updating.
        /// </summary>
        private void UpdateBootloaderStateAndText(State state)
        {
            switch (state)
            {
                case State.Connecting:
                    UpdateState = UpdateFirmwareState.Connecting;
                    UpdateStatusText = _isBootloaderModeActivated ? Localization.GetString("BootloaderUpdate_Preparing") : Localization.GetString("FlashLoaderUpdate_Preparing");
                    break;
                default:
                case State.Updating:
                    UpdateState = UpdateFirmwareState.WritingBootloader;
                    UpdateStatusText = _isBootloaderModeActivated ? Localization.GetString("BootloaderUpdate_Updating") : Localization.GetString("FlashLoaderUpdate_Updating");
                    break;
            }
        }
        #endregion

        #region Write Firmware      
        /// <summary>
        /// Clears _isWritingBootloader so progress and success callbacks now follow the main
        /// firmware path.
        /// </summary>
        private void WriteFirmwareFile()
        {
            Logger.Log("Writing firmware has been started...", LogLevel.Debug);
            _isWritingBootloader = false;
            ExecuteWriteFirmwareUseCase(isBootloader: false);
        }

        /// <summary>
        /// Also used by ReadMeasurements to show the connecting state. Any state other than
        /// Connecting is shown as Updating, and that text is formatted with _targetFirmwareVersion
        /// as its first argument.
        /// </summary>
        private void UpdateFirmwareStateAndText(State state)
        {
            switch (state)
            {
                case State.Connecting:
                    UpdateState = UpdateFirmwareState.Connecting;
                    UpdateStatusText = Localization.GetString("FirmwareUpdate_Preparing");
                    break;
                default:
                case State.Updating:
                    UpdateState = UpdateFirmwareState.WritingFirmware;
                    UpdateStatusText = string.Format(Localization.GetString("FirmwareUpdate_Updating"), _targetFirmwareVersion);
                    break;
            }
        }

        /// <summary>
        /// Shared by the bootloader and firmware writes. Progress is reset to 0 so the second write
        /// does not start at the first one's final value. This use case closes the connection when
        /// it ends, so a reboot wait or reconnect follows.
        /// </summary>
        private async void ExecuteWriteFirmwareUseCase(bool isBootloader)
        {
            UpdateProgressPercentage = 0;
            await _writeFirmwareUseCase.ExecuteAsync(new WriteFirmwareUseCase.Parameter
            {
                Asset = _parameters?.Asset,                   
                WithoutAsset = _parameters?.WithoutAsset,
                IsBootLoader = isBootloader,
                ShowPopups = false,
                AutoConnectionClose = true
            }, this);
        }

        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateProgress(int percentage)
        {
            UpdateProgressPercentage = percentage;
        }


        /// <summary>
        /// One callback serves both writes, so _isWritingBootloader decides which text set is
        /// shown.
        /// </summary>
        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateStateChanged(State state)
        {
            if (_isWritingBootloader)
                UpdateBootloaderStateAndText(state);
            else
                UpdateFirmwareStateAndText(state);
        }

        /// <summary>
        /// After the main firmware only, stops the bootloader-mode use case and clears the
        /// activation flag. After a bootloader write the flag is kept, so the following reboot
        /// check and texts still see it.
        /// </summary>
        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateSuccess()
        {
            if (!_isWritingBootloader)
            {
                _activateBootloaderModeUseCase.Stop();
                _isBootloaderModeActivated = false;
            }
            _firmwareUpdateFlow.Next();
        }

        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Write_Firmware", message);
        }
        #endregion
        #region Reset Passkey for rebooting
        /// <summary>
        /// Saves the passkey and ID, then clears them on the shared SensorInfo so later steps run
        /// without them. IsRestorePasskeyRequired detects the cleared state later.
        /// </summary>
        private void ResetPasskeyForRebooting()
        {
            Logger.Log("Resetting passkey has been started...", LogLevel.Debug);
            _cachedAuthPasskey = _parameters.SensorInfo.AuthenticationPassKey;
            _cachedAuthId = _parameters.SensorInfo.AuthenticationID;

            _parameters.SensorInfo.AuthenticationPassKey = null;
            _parameters.SensorInfo.AuthenticationID = null;
            _firmwareUpdateFlow.Next();
        }

        /// <summary>
        /// Needs both an existing passkey or ID and the PasskeyRecovery clear flag; otherwise
        /// nothing is saved and the restore steps stay skipped.
        /// </summary>
        private bool IsResetPasskeyRequired()
        {
            var hasPasskey = _parameters.SensorInfo.AuthenticationPassKey != null || _parameters.SensorInfo.AuthenticationID != null;
            var isResetPasskeyFlagSet = _clearFlags.Contains(FirmwareUpdateClearFlag.PasskeyRecovery);
            return hasPasskey && isResetPasskeyFlagSet;
        }
        #endregion

        #region Wait for rebooting
        /// <summary>
        /// Posts the target version to the backend before the reboot check. If the check reads a
        /// different version, OnFirmwareVersionReadSuccess posts the actual one.
        /// </summary>
        private async void UploadNewFwVersionToBackend()
        {
            await PostFirmwareVersionAsync(_targetFirmwareVersion);
            _firmwareUpdateFlow.Next();
        }

        /// <summary>
        /// Reconnects after any step that closed the connection or made the sensor reboot; the
        /// longer scan timeout covers slow boots.
        /// </summary>
        private async void WaitForRebooting()
        {
            Logger.Log("Waiting for rebooting has been started...", LogLevel.Debug);
            UpdateStatusText = Localization.GetString("FirmwareUpdate_Rebooting");
            UpdateState = UpdateFirmwareState.Rebooting;
            await _scanAndConnectSensorUseCase.ExecuteAsync(new ScanAndConnectSensorUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                ShowPopups = false,
                AutoConnectionClose = false,
                ScanTimeout = TimeSpan.FromSeconds(60) // After flash erasing task sensor can boot for more than 30sec unfortunately
            }, this);
        }

        void ScanAndConnectSensorUseCase.ICallback.OnConnectSuccess()
        {
            _firmwareUpdateFlow.Next();
        }

        void ScanAndConnectSensorUseCase.ICallback.OnConnectFail()
        {
            ShowRetryPopup("Dialog_Title_NoSensor", Localization.GetString("Activation_Connection_Lost"));
        }
        #endregion
        #region Check if fw was updated
        /// <summary>
        /// Reads the version now running on the sensor to confirm the write took effect.
        /// </summary>
        private async void CheckFirmwareWasUpdated()
        {
            UpdateState = UpdateFirmwareState.CheckFirmwareIsUpdated;
            UpdateStatusText = Localization.GetString("FirmwareUpdate_ReadingFirmware");

            await _readFirmwareVersionUseCase.ExecuteAsync(new ReadFirmwareVersionUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                AutoConnectionClose = false,
                ShowPopups = false
            }, this);
        }

        /// <summary>
        /// Exact string comparison with the target. Example: target "8.6", read "8.5" sets
        /// _fwUpdateConfirmed to false, posts "8.5", and fails the flow with the
        /// unsuccessful-writing text.
        /// </summary>
        async void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadSuccess(string firmwareVersion)
        {
            if (firmwareVersion == _targetFirmwareVersion)
            {
                _fwUpdateConfirmed = true;
                _firmwareUpdateFlow.Next();
            }
            else
            {
                _fwUpdateConfirmed = false;
                await PostFirmwareVersionAsync(firmwareVersion);
                _firmwareUpdateFlow.Fail(Localization.GetString("FirmwareUpdate_WritingUnsuccessful"));
            }
        }

        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadFail(string message)
        {
            // The only retry here that passes skipIfCancel as true.
            ShowRetryPopup("Dialog_Title_Retry_Read_Firmware", message, skipIfCancel: true);
        }
        #endregion
        #region Erase Trend Data
        /// <summary>
        /// Requests a trend reset with the connection closed afterwards; the reboot wait that
        /// follows shares this step's predicate and reconnects.
        /// </summary>
        private async void EraseTrendData()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_EraseTrendData");
            UpdateState = UpdateFirmwareState.EraseTrendData;

            await _resetSensorUseCase.ExecuteAsync(new ResetSensorDataUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                ResetType = ResetType.TrendReset,
                ShowPopups = false,
                AutoConnectionClose = true
            }, this);
        }

        /// <summary>
        /// Evaluated once for the erase and once for the wait after it. Without the FlashData flag
        /// it returns false without querying support; with the flag, support for TrendReset on this
        /// sensor type decides.
        /// </summary>
        private async Task<bool> IsEraseTrendDataRequiredAsync()
        {
            var resetType = ResetType.TrendReset;
            var sensorTypeKey = _parameters.SensorInfo.SensorTypeKey;
            var isEraseFlag = _clearFlags.Contains(FirmwareUpdateClearFlag.FlashData);
            bool isTrendResetNedeed = false;

            if(isEraseFlag)
                isTrendResetNedeed = await _resetSensorUseCase.IsSupportedAsync(sensorTypeKey, resetType);

            return isTrendResetNedeed;
        }

        void ResetSensorDataUseCase.ICallback.OnResetSensorSuccess()
        {
            _eraseTrendDone = true;
            _firmwareUpdateFlow.Next();
        }

        void ResetSensorDataUseCase.ICallback.OnResetSensorFail(string message)
        {
            // Recorded before the retry popup, so if the flow ends here CompleteFlow counts the
            // update as failed; a later successful retry overwrites it with true.
            _eraseTrendDone = false;
            ShowRetryPopup("Dialog_Title_Retry_Erase_TrendData", Localization.GetString("FirmwareUpdate_EraseTrendFail"));
        }
        #endregion
        #region Restore Passkey
        /// <summary>
        /// Writes back the saved passkey, or the saved ID when no passkey was stored. OldPassword
        /// is null because ResetPasskeyForRebooting cleared the known one.
        /// </summary>
        private async void RestorePasskey()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_RestorePasskey");
            UpdateState = UpdateFirmwareState.RestoringPasskey;

            await _writePasswordUseCase.ExecuteAsync(new WritePasswordUseCase.Parameter
            {
                Asset = _parameters.Asset,
                WithoutAsset = _parameters.WithoutAsset,
                OldPassword = null,
                NewPassword = _cachedAuthPasskey ?? _cachedAuthId,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        /// <summary>
        /// True when credentials were saved but SensorInfo still has no passkey. Example: nothing
        /// saved gives false, and both this step and UploadDefaultPasskey are skipped.
        /// </summary>
        private bool IsRestorePasskeyRequired()
        {
            var hasCachedPasskey = _cachedAuthPasskey != null || _cachedAuthId != null;
            var hasPasskey = _parameters.SensorInfo.AuthenticationPassKey != null;
            return hasCachedPasskey && !hasPasskey;
        }

        /// <summary>
        /// Puts both saved values back on SensorInfo. With a non-null passkey,
        /// IsRestorePasskeyRequired becomes false afterwards.
        /// </summary>
        void WritePasswordUseCase.ICallback.OnWritePasswordSuccess()
        {
            _restorePasskeySuccess = true;
            _parameters.SensorInfo.AuthenticationPassKey = _cachedAuthPasskey;
            _parameters.SensorInfo.AuthenticationID = _cachedAuthId;
            _firmwareUpdateFlow.Next();
        }

        void WritePasswordUseCase.ICallback.OnWritePasswordFail(string message)
        {
            _restorePasskeySuccess = false;
            ShowRetryPopup("Dialog_Title_Retry_Restore_Passkey", message);
        }

        /// <summary>
        /// Posts a null passkey to the backend, asking for a retry on sync if posting fails.
        /// </summary>
        private async void UploadDefaultPasskey()
        {
            await _postPasswordUseCase.ExecuteAsync(new PostPasswordUseCase.Parameter
            {
                Asset = _parameters.Asset,
                WithoutAsset = _parameters.WithoutAsset,
                Passkey = null,
                RetryOnSyncIfFails = true
            }, this);
        }

        void PostPasswordUseCase.ICallback.OnPostPasswordSuccess()
        {
            _firmwareUpdateFlow.Next();
        }

        void PostPasswordUseCase.ICallback.OnPostPasswordFail(string error)
        {
            ShowRetryPopup("Dialog_Title_Retry_Restore_Passkey", error);
        }

        /// <summary>
        /// True only when a restore was needed and did not succeed. Example: passkey saved, write
        /// fails, and the passkey stays null, so this returns true. After a success,
        /// _restorePasskeySuccess makes it false even when only an ID was saved and the passkey
        /// stays null.
        /// </summary>
        private bool IsRestorePasskeyFailed()
        {
            return IsRestorePasskeyRequired() && !_restorePasskeySuccess;
        }
        #endregion
        #region Restore Nameplate
        /// <summary>
        /// Writes the nameplate from the cached measurement result, so it depends on
        /// ReadMeasurements having run.
        /// </summary>
        private async void RestoreNameplate()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_WritingNameplate");
            UpdateState = UpdateFirmwareState.WritingNameplate;

            await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                Nameplate = _cachedMeasurementResult.Nameplate,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        /// <summary>
        /// Requires a commissioned sensor (which is what made ReadMeasurements run), the
        /// NameplateData clear flag, a cached nameplate, and support for this sensor type.
        /// </summary>
        private bool IsRestoreNameplateRequired()
        {
            return
                IsSensorCommissioned() &&
                _clearFlags.Contains(FirmwareUpdateClearFlag.NameplateData) &&
                _cachedMeasurementResult?.Nameplate != null && _writeNameplateUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey);
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess()
        {
            _firmwareUpdateFlow.Next();
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Write_Nameplate", message);
        }
        #endregion
        #region Restore Config
        /// <summary>
        /// Writes the merged config built by the second OnReadConfigSuccess.
        /// </summary>
        public async void RestoreSensorConfig()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_WritingSensorConfig");
            UpdateState = UpdateFirmwareState.WritingSensorConfig;

            await _writeSensorConfigUseCase.ExecuteAsync(new WriteSensorConfigUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                SensorConfig = _sensorConfigToBeWritten, // Software v8: after reading sensor config we have to write back same values as originally read, except counters
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        /// <summary>
        /// _sensorConfigToBeWritten is set only by the second successful config read, so without it
        /// there is nothing to restore.
        /// </summary>
        private bool IsRestoreConfigRequired()
        {
            return _sensorConfigToBeWritten != null &&
                   IsReadConfigRequired() &&
                   _writeSensorConfigUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey);
        }

        void WriteSensorConfigUseCase.ICallback.OnWriteConfigSuccess(SensorFeatureRequest configFeature)
        {
            _firmwareUpdateFlow.Next();
        }

        void WriteSensorConfigUseCase.ICallback.OnWriteConfigFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Write_SensorConfig", message);
        }
        #endregion
        #region Restore Time
        /// <summary>
        /// Writes the time to sensors whose firmware clears it.
        /// </summary>
        private async void RestoreTime()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_WritingTime");
            UpdateState = UpdateFirmwareState.WritingTime;

            await _writeTimeUseCase.ExecuteAsync(new WriteTimeUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }
        /// <summary>
        /// Needs the Time clear flag and write-time support for this sensor type.
        /// </summary>
        private bool IsRestoreTimeRequired()
        {
            return _clearFlags.Contains(FirmwareUpdateClearFlag.Time) && _writeTimeUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey);
        }
        void WriteTimeUseCase.ICallback.OnWriteTimeSuccess()
        {
            _firmwareUpdateFlow.Next();
        }

        void WriteTimeUseCase.ICallback.OnWriteTimeFail()
        {
            // This callback provides no message, so the retry dialog gets none.
            ShowRetryPopup("Dialog_Title_Retry_Write_Time", null);
        }
        #endregion
        #region Integrate History
        /// <summary>
        /// Reads the current sensor values after the restores; IsSensorReset is false.
        /// </summary>
        private async void ReadSensorValues()
        {
            UpdateStatusText = Localization.GetString("Text_ReadingSensorValues");
            UpdateState = UpdateFirmwareState.ReadSensorValues;

            await _readSensorValuesUseCase.ExecuteAsync(new ReadSensorValuesUseCase.Parameter
            {
                Asset = _parameters.Asset,
                WithoutAsset = _parameters.WithoutAsset,
                AutoConnectionClose = false,
                ShowPopups = false,
                IsSensorReset = false
            }, this);
        }

        /// <summary>
        /// A null feature set leaves the field unset, so IsUploadSensorValuesRequired then skips
        /// the upload.
        /// </summary>
        void ReadSensorValuesUseCase.ICallback.OnReadSensorValuesSuccess(ReadSensorValues.Result result)
        {
            if (result.SensorFeatures != null)
                _sensorFeatureRequest = result.SensorFeatures;

            _firmwareUpdateFlow.Next();
        }

        void ReadSensorValuesUseCase.ICallback.OnReadSensorValuesFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_ReadingSensorValues", message);
        }

        /// <summary>
        /// Uploads the features just read. UniqueId uses the asset's UniqueID, or a new GUID when
        /// there is no asset, and the sensor is identified by its DeviceID.
        /// </summary>
        private async void UploadSensorValues()
        {
            UpdateStatusText = Localization.GetString("Text_UploadingSensorValues");
            UpdateState = UpdateFirmwareState.UploadSensorValues;

            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _parameters.Asset,
                WithoutAsset = _parameters.WithoutAsset,
                FeatureRequest = new SensorFeatureRequest
                {
                    UniqueId = _parameters?.Asset?.UniqueID ?? Guid.NewGuid().ToString(),
                    SensorIdentifier = _parameters?.SensorInfo.DeviceID,
                    Features = _sensorFeatureRequest.Features
                }
            }, this);
        }

        /// <summary>
        /// The upload runs only when ReadSensorValues returned features.
        /// </summary>
        private bool IsUploadSensorValuesRequired()
        {
            return _sensorFeatureRequest != null;
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            _firmwareUpdateFlow.Next();
        }

        /// <summary>
        /// The API error's Message becomes the retry dialog detail.
        /// </summary>
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            ShowRetryPopup("Dialog_Title_Retry_UploadingSensorValues", error.Message);
        }
        #endregion

        #region Flow Stop & Break
        /// <summary>
        /// Picks the retry message from the current stage and hands the dialog to the flow. Later
        /// checks override earlier ones. Example: firmware written, reboot wait not done gives the
        /// after-reboot-fail key. Once the version is confirmed, the after-confirmed key wins
        /// regardless of the others.
        /// </summary>
        private void ShowRetryPopup(string titleKey, string failMessage = null, bool skipIfCancel = false)
        {
            if (!_isCancelled)
            {
                // Default key ends with the ID of the sensor type's communication type, so each
                // connection kind has its own text.
                var messageKey = $"Dialog_Description_Retry_{_parameters.SensorInfo.SensorTypeKey?.GetCommunicationType()?.ID}";

                if (_writeFwDone && !_bootAfterWriteFwDone)
                    messageKey = "FirmwareUpdate_RetryMessageAfterRebootFail";

                if (_bootAfterWriteFwDone && _fwUpdateConfirmed == false)
                    messageKey = "FirmwareUpdate_RetryMessageAfterFwUpload";

                if (_fwUpdateConfirmed == true)
                    messageKey = "FirmwareUpdate_RetryMessageAfterConfirmed";

                _firmwareUpdateFlow.ShowRetryDialog(Popup, Localization, titleKey, messageKey, failMessage, skipIfCancel);
            }
        }

        private void OnFlowCompleted()
        {
            CompleteFlow();
        }

        /// <summary>
        /// A fail reason that is not a string becomes null, so CompleteFlow shows the generic
        /// failure text.
        /// </summary>
        private void OnFlowBroken(object failReason)
        {
            CompleteFlow(failReason as string);
        }

        /// <summary>
        /// Shows the final result popup and navigates away once it is closed; nothing happens after
        /// cancellation.
        /// </summary>
        private async void CompleteFlow(string message = null)
        {
            if (!_isCancelled)
            {
                // Success needs the firmware written, and neither the version check nor the trend
                // erase recorded false. Example: erase never ran (null) and version confirmed
                // (true) counts as success; version mismatch (false) does not.
                var isSuccess = _writeFwDone && _fwUpdateConfirmed != false && _eraseTrendDone != false;

                string title;
                if (isSuccess)
                {
                    // The only place IsSuccessfulResult is set to true.
                    _parameters.IsSuccessfulResult = true;
                    title = Localization.GetString("FirmwareUpdate_SuccessTitle");
                    message = Localization.GetString("FirmwareUpdate_Success");
                }
                else
                {
                    title = Localization.GetString("FirmwareUpdate_FailTitle");
                    if (string.IsNullOrEmpty(message))
                        message = Localization.GetString("FirmwareUpdate_Fail");
                }

                // After the popup closes: back to the asset list only on success with
                // GoBackToHomePage set, otherwise back one page.
                await Popup.ShowMessageAsync(title, message, null, null, result =>
                {
                    if (_parameters.GoBackToHomePage && isSuccess)
                        Navigation.ReturnPageAsync<IAssetListPage>(true);
                    else
                        Navigation.GoBackAsync();
                });
            }
        }
        #endregion
        #region Common

        /// <summary>
        /// Awaited directly rather than through a callback, so callers continue only after the post
        /// finishes. Status and state switch to uploading meanwhile.
        /// </summary>
        private async Task PostFirmwareVersionAsync(string firmwareVersion)
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_Uploading");
            UpdateState = UpdateFirmwareState.Uploading;
            await _postFirmwareVersionUseCase.ExecuteAsync(new PostFirmwareVersionUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                FirmwareVersion = firmwareVersion
            });
        }
        /// <summary>
        /// For MARSensorV8, cancelling is blocked when the recorded firmware parses to between 8.1
        /// and 8.5 inclusive. Example: "8.3" blocks cancelling, "8.6" allows it. Other asset types
        /// can always cancel.
        /// </summary>
        private bool IsCancelAllowed()
        {
            if (_parameters.SensorInfo.SensorTypeKey.AssetType == AssetTypeId.MARSensorV8)
            {
                var fwversion = _parameters?.SensorInfo?.FirmwareVersion;
                return !(ParseUtils.ParseDouble(fwversion) <= 8.5 && ParseUtils.ParseDouble(fwversion) >= 8.1);
            }
            else
                return true;
        }

        /// <summary>
        /// A sensor counts as commissioned when an asset record exists; sensors without an asset
        /// use WithoutAsset instead.
        /// </summary>
        private bool IsSensorCommissioned() => _parameters.Asset != null;
        #endregion
        /// <summary>
        /// Navigation data for this page; the same instance is mutated during the update and
        /// carries the result flag back.
        /// </summary>
        public class Parameters
        {
            public ISensorInformation WithoutAsset { get; set; }
            public AssetExtendedResponse Asset { get; set; }
            /// <summary>
            /// Prefers the asset record and falls back to WithoutAsset, so steps read sensor info
            /// the same way for both cases.
            /// </summary>
            public ISensorInformation SensorInfo => (ISensorInformation)Asset ?? WithoutAsset;

            /// <summary>
            /// False - back to immediately previous page after flashing session is completed.
            /// True - back to Asset list, after flashing session is completed, if it was successful. If unsuccessful,
            /// back to immediately previous page again.
            /// </summary>
            public bool GoBackToHomePage { get; set; }

            /// <summary>
            /// Set by CompleteFlow when the update succeeded.
            /// </summary>
            public bool IsSuccessfulResult { get; set; }
        }
    }

}
