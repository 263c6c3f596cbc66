/*
 * Enables or disables speed synchronisation between a master and a slave sensor as a chain of Flow
 * tasks, each moved on by callbacks rather than by return values. The order is: find the master
 * asset; when disabling, ask for confirmation; set sync on the master and upload the feature it
 * returns; then do the same for the slave. A SetSynchronization success stores the feature that
 * the following update step uploads. An AddFeature success clears it, so an update step runs only
 * after a set step has supplied a fresh feature. Set or upload failures open the flow's retry
 * dialog. The final result is shown in a popup and passed to the caller.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class SynchronizeMasterSlaveUseCase : IUseCase<SynchronizeMasterSlaveUseCase.Parameter, SynchronizeMasterSlaveUseCase.ICallback>,
        SetSynchronizationUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly SetSynchronizationUseCase _setSynchronizationUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly MemoryStorage<AssetExtendedResponse> _assetStorage;

        /// <summary>
        /// Stays null when no master identifier is known or no stored asset matches it; the master
        /// steps then depend on IsSyncMasterNeeded.
        /// </summary>
        private AssetExtendedResponse _masterAsset;
        private Flow _synchronizationFlow;

        private Parameter _parameters;
        private ICallback _callback;

        /// <summary>
        /// Handoff between a set step and the following update step; null means there is nothing to
        /// upload.
        /// </summary>
        private SensorFeatureRequest _synchronizationFeature;

        public SynchronizeMasterSlaveUseCase(
            IPopupManager popup,
            ILocalization localization,
            SetSynchronizationUseCase setSynchronizationUseCase,
            AddFeatureUseCase addFeatureUseCase,
            MemoryStorage<AssetExtendedResponse> assetStorage
        )
        {
            _popup = popup;
            _localization = localization;
            _setSynchronizationUseCase = setSynchronizationUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _assetStorage = assetStorage;
        }

        /// <summary>
        /// Returns an already completed task right after starting the flow. The real outcome
        /// arrives later through the callback, once the flow ends.
        /// </summary>
        public Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            // The ExecuteIf predicates read state that earlier steps fill in, such as _masterAsset
            // and _synchronizationFeature.
            _synchronizationFlow = Flow.CreateFlow(
                FlowTask.New(LoadMasterAsset),
                FlowTask.New(ShowDisableSyncWarningPopup).ExecuteIf(IsDisableSyncOperation),
                FlowTask.New(SetSyncForMasterSensor).ExecuteIf(IsSyncMasterNeeded),
                FlowTask.New(UpdateMasterSensorFeatures).ExecuteIf(IsUpdateMasterSensorFeaturesNeeded),
                FlowTask.New(SetSyncForSlaveSensor).ExecuteIf(IsSyncSlaveNeeded),
                FlowTask.New(UpdateSlaveSensorFeatures).ExecuteIf(IsUpdateSlaveSensorFeaturesNeeded)
            );
            // The fail reason is cast with as, so a null or non-string reason becomes a null
            // message, which OnFlowFailed treats as a silent cancel.
            _synchronizationFlow.Start(() => OnFlowSuccessful(), (failReason) => OnFlowFailed(failReason as string));

            return Task.FromResult(true);
        }

        /// <summary>
        /// Only the synchronisation use case is stopped; the flow and any running feature upload
        /// are left as they are.
        /// </summary>
        public void Stop()
        {
            _setSynchronizationUseCase.Stop();
        }


        private void LoadMasterAsset()
        {
            // An explicit MasterSensorIdentifier takes priority. Otherwise the slave's
            // MasterMotorSensorIdentifier feature value is used.
            string masterIdentifier = _parameters.MasterSensorIdentifier ?? _parameters.SlaveAsset.GetFeature("MasterMotorSensorIdentifier")?.FeatureValue?.ToString();
            if (!string.IsNullOrEmpty(masterIdentifier))
            {
                // The first stored asset whose sensor identifier matches is used.
                _masterAsset = _assetStorage.Items.FirstOrDefault(p => p.Sensor?.SensorIdentifier == masterIdentifier);
            }

            // The flow moves on even when no master was found; later predicates decide what to
            // skip.
            _synchronizationFlow.Next();
        }

        private bool IsDisableSyncOperation()
        {
            return !_parameters.Enable;
        }

        private async void ShowDisableSyncWarningPopup()
        {
            string message = string.Format(
               _localization.GetString("Sync_DisableWarning"),
               _masterAsset?.AssetName,
               _parameters.SlaveAsset?.AssetName
            );

            await _popup.ShowMessageAsync(
                _localization.GetString("Sync_Title_DisableWarning"),
                message,
                _localization.GetString("Text_Cancel"),
                _localization.GetString("Text_Proceed"),
                result => {
                    // Any answer other than Ok fails the flow with a null reason, so no error
                    // popup follows.
                    if (result == DialogResult.Ok) _synchronizationFlow.Next();
                    else _synchronizationFlow.Fail(null);
                }
            );
        }

        private bool IsSyncMasterNeeded()
        {
            string speedSyncFlagFeatureValue = _masterAsset?.GetFeature("EnableSpeedSync")?.FeatureValue?.ToString();
            // When disabling, the master is handled only if its EnableSpeedSync feature parses as
            // true. When enabling, it is handled whenever a master asset was found. For example,
            // Enable=false with the feature "true" gives true, and Enable=true with no master
            // gives false, so both master steps are skipped.
            bool speedSyncAlreadyEnabled = !_parameters.Enable ? ParseUtils.ParseBoolean(speedSyncFlagFeatureValue) : _masterAsset != null;
            
            return speedSyncAlreadyEnabled;
        }

        private async void SetSyncForMasterSensor()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Sync_SettingPrimarySensor"));
            _masterAsset.SensorRange = SensorRange.Vibration; //this is safety measure to ensure that for sync we are using Vibration range to get first frame
            // The flow resumes from OnSetSynchronizationSuccess or the retry dialog, not from the
            // end of this method.
            await _setSynchronizationUseCase.ExecuteAsync(new SetSynchronizationUseCase.Parameter
            {
                Enable = _parameters.Enable,
                Asset = _masterAsset,
                ShowPopups = false,
            }, this);
            _masterAsset.SensorRange = SensorRange.Default; //give back to default sensor range
        }

        private bool IsUpdateMasterSensorFeaturesNeeded()
        {
            // Needs both a master to handle and a feature left by the preceding set step.
            return IsSyncMasterNeeded() && _synchronizationFeature != null;
        }

        private async void UpdateMasterSensorFeatures()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Sync_UploadingChanges"));

            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _masterAsset,
                FeatureRequest = _synchronizationFeature
            }, this);
        }

        private bool IsSyncSlaveNeeded()
        {
            return _parameters.SlaveAsset != null;
        }

        private async void SetSyncForSlaveSensor()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Sync_SettingSecondarySensor"));

            // The MAC is the value of the master sensor's property named "MAC"; it is null if the
            // master or any link in the chain is missing.
            string masterMac = _masterAsset?.Sensor?.Properties?.
                FirstOrDefault(p => p.PropertyName.Equals("MAC"))?.
                PropertyValue?.ToString();

            // The slave is given the master's DeviceID and MAC so it can pair with that master.
            await _setSynchronizationUseCase.ExecuteAsync(new SetSynchronizationUseCase.Parameter
            {
                Enable = _parameters.Enable,
                Asset = _parameters.SlaveAsset,
                MasterSensorIdentifier = _masterAsset?.DeviceID,
                MasterSensorMAC = masterMac,
                ShowPopups = false,
            }, this);
        }

        private bool IsUpdateSlaveSensorFeaturesNeeded()
        {
            return IsSyncSlaveNeeded() && _synchronizationFeature != null;
        }

        private async void UpdateSlaveSensorFeatures()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Sync_UploadingChanges"));

            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _parameters.SlaveAsset,
                FeatureRequest = _synchronizationFeature
            }, this);
        }

        void SetSynchronizationUseCase.ICallback.OnSetSynchronizationSuccess(SensorFeatureRequest speedSyncFeature)
        {
            // The returned feature is stored for the next update step before the flow advances.
            _synchronizationFeature = speedSyncFeature;
            _synchronizationFlow.Next();
        }

        void SetSynchronizationUseCase.ICallback.OnSetSynchronizationFail(string message)
        {
            // Set failures pass networkError as false; upload failures below pass true.
            ShowRetryDialog("Sync_Title_SettingFail", false, message);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            // The feature is cleared so a later update step runs only if a new set step supplies
            // one.
            _synchronizationFeature = null;
            _synchronizationFlow.Next();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            ShowRetryDialog("Sync_Title_UploadingFail", true, error.Message);
        }

        private async void OnFlowSuccessful()
        {
            await _popup.HideProgressAsync();

            // The confirmation text depends only on the requested Enable value.
            string message = _parameters.Enable ? _localization.GetString("Sync_Enabled") : _localization.GetString("Sync_Disabled");
            await _popup.ShowMessageAndAutoHideAsync(message: message);

            _callback?.OnSyncMasterSlaveSuccess();
        }

        private async void OnFlowFailed(string errorMessage)
        {
            // A null message, from a declined warning or a null fail reason, skips the error
            // popup, and the caller receives null.
            if (errorMessage != null)
            {
                // The key of the task that was running picks the message. A failure while setting
                // the master, for example, falls to the default message.
                errorMessage = _synchronizationFlow.CurrentTask.Key switch
                {
                    "UpdateMasterSensorFeatures" => BuildMessage("Sync_PrimaryUploadFail", errorMessage),
                    "SetSyncForSlaveSensor" => BuildMessage("Sync_SecondarySettingFail", errorMessage),
                    "UpdateSlaveSensorFeatures" => BuildMessage("Sync_SecondaryUploadFail", errorMessage),
                    _ => BuildMessage("Sync_DefaultFail", errorMessage),
                };
                await _popup.ShowMessageAsync(
                    _localization.GetString("Text_Error"), 
                    errorMessage
                );
            }

            _callback?.OnSyncMasterSlaveFail(errorMessage);
        }

        private string BuildMessage(string messageKey, string detail)
        {
            // Produces the localized step message, a blank line, then the localized error label
            // followed by the detail in quotes, such as ": 'timeout'".
            return _localization.GetString(messageKey) + "\n\n" + _localization.GetString("Text_Error") + ": '" + detail + "'";
        }

        private void ShowRetryDialog(string titleKey, bool networkError, string errorMessage)
        {
            // The retry dialog uses the slave's sensor type for both master and slave failures.
            SensorTypeKey sensorTypeKey = _parameters.SlaveAsset.SensorTypeKey;
            _synchronizationFlow.ShowRetryDialog(_popup, _localization, titleKey, networkError, sensorTypeKey, errorMessage);
        }

        public class Parameter
        {
            /// <summary>
            /// False makes the flow ask for confirmation and turn synchronisation off on both
            /// sensors.
            /// </summary>
            public bool Enable { get; set; }
            /// <summary>
            /// When null, the master is found through the slave's MasterMotorSensorIdentifier
            /// feature.
            /// </summary>
            public string MasterSensorIdentifier { get; set; }
            public AssetExtendedResponse SlaveAsset { get; set; }
        }

        public interface ICallback
        {
            void OnSyncMasterSlaveSuccess();
            void OnSyncMasterSlaveFail(string message);
        }
    }
}
