/*
 * Runs one measurement download for an asset as a fixed sequence of flow steps. It can keep the
 * connection open and write commissioning settings. It then runs the SDK load job, uploads new
 * measurements, reports a changed firmware version, can apply the connection-improvement config,
 * and stops the helper use cases. Each step is started by the flow and moves it on through
 * _flow.Next or _flow.Fail, either directly or from the callback of the job or sub-use case it
 * started. The running flag, the asset and the listener list are static, so every instance shares
 * them. Initialize must run before the flow starts, and Terminate clears the shared state when the
 * flow ends.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;
using LoadMeasurementsJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class LoadMeasurementsUseCase : SdkBaseUseCase<ISdkJob, LoadMeasurementsUseCase.Parameter, LoadMeasurementsUseCase.ICallback>, LoadMeasurementsJob.ICallback,
        Sensors.Contracts.Jobs.ISdkJobCallback, ConnectionImprovementUseCase.ICallback, PostMeasurementsUseCase.ICallback, WriteCommissioningSettingsUseCase.ICallback
    {
        public class Parameter : LoadMeasurementsJob.Parameter
        {
            /// <summary>
            /// When true, and the connection-improvement use case also reports that it is required,
            /// the connection-improvement step runs near the end of the flow. It defaults to false,
            /// which skips that step.
            /// </summary>
            public bool ApplyConnectionImprovementConfig { get; set; } = false;
        }

        /// <summary>
        /// Listeners get progress text, the final Result or the failure message. Listeners sit in
        /// the shared static list, so one run can notify several of them.
        /// </summary>
        public interface ICallback
        {
            void OnCommandProgress(string newStatus);

            void OnMeasurementsSuccess(Result result);

            void OnMeasurementsFail(string message);
        }

        /// <summary>
        /// Static, so IsExecuting can answer for any instance: one flag and one asset describe the
        /// run that last called Initialize.
        /// </summary>
        private static bool _isExecuting;
        private static AssetExtendedResponse _asset;
        private static readonly ICollection<ICallback> _callbacks = new List<ICallback>();

        private readonly FeatureFactoryBase _featureFactory;
        private readonly IConnectivityManager _conectivityManager;
        private readonly ConnectionImprovementUseCase _connectionImprovmentUseCase;
        private readonly PostFirmwareVersionUseCase _postFirmwareVersionUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly PostMeasurementsUseCase _postMeasurementsUseCase;
        private readonly WriteCommissioningSettingsUseCase _writeCommissioningSettingsUseCase;

        /// <summary>
        /// Output of the SDK load job. The post and firmware steps read it, and it is handed to
        /// listeners on success. It may be null or have no measurement data.
        /// </summary>
        private Result _result;
        /// <summary>
        /// The last message set by a step. It is shown as a popup at the end and passed to
        /// listeners on failure.
        /// </summary>
        private string _resultMessage;
        /// <summary>
        /// The caller's original AutoConnectionClose, saved before it is cleared on Parameters. It
        /// is the only thing that decides whether the Disconnect step runs.
        /// </summary>
        private bool _autoConnectionClose;
        private ICallback _callback;
        private Common.Utils.Flow.Flow _flow;

        public LoadMeasurementsUseCase(IConnectivityManager conectivityManager, ConnectionImprovementUseCase connectionImprovementUseCase,
            PostMeasurementsUseCase postMeasurementsUseCase, PostFirmwareVersionUseCase postFirmwareVersionUseCase,
            AddFeatureUseCase addFeatureUseCase, FeatureFactoryBase featureFactory, WriteCommissioningSettingsUseCase writeCommissioningSettingsUseCase)
        {
            _conectivityManager = conectivityManager;
            _connectionImprovmentUseCase = connectionImprovementUseCase;
            _postFirmwareVersionUseCase = postFirmwareVersionUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _postMeasurementsUseCase = postMeasurementsUseCase;
            _writeCommissioningSettingsUseCase = writeCommissioningSettingsUseCase;
            _featureFactory = featureFactory;
        }

        protected override Task ExecuteUseCaseAsync()
        {
            Initialize();

            // Steps run in the listed order. The Disconnect step is marked to run even after a
            // failure, so helper use cases are stopped whenever auto-close was requested.
            _flow = Flow.CreateFlow(

                FlowTask.New(SetAutoConnectionClose).ExecuteIf(IsSetAutoConnectionCloseRequiredAsync), // -> Required because Post commands needs to use the existed connection.

                FlowTask.New(WriteCommissioningSettings).ExecuteIf(IsWriteCommissioningSettingsRequiredAsync).Optional(),
                FlowTask.New(LoadMeasurements),
                FlowTask.New(PostMeasurements),
                FlowTask.New(PostFirmwareVersion),
                FlowTask.New(ApplyConnectionImprovement).ExecuteIf(IsConnectionImprovementRequiredAsync),
                FlowTask.New(Disconnect).ExecuteIf(() => _autoConnectionClose).RunEvenIfFlowFails()
            );

            _flow.Start(OnSuccess, OnFail);

            // Completes at once. The run goes on through the flow and job callbacks after this
            // returns, and it ends in OnSuccess or the fail handler.
            return Task.FromResult(true);
        }

        protected override void StopUseCase()
        {
            RemoveListener(_callback);
        }

        protected override void OnFail(string error)
        {
            // With no registered listeners, the direct Callback is told instead. Otherwise every
            // listener gets the error, and Callback gets it too if Initialize registered it.
            if (_callbacks.Count == 0)
            {
                Callback?.OnMeasurementsFail(error);
                return;
            }

            _callbacks.Foreach(p => p.OnMeasurementsFail(error));
        }

        #region Private Methods

        #region ShowAutoApplyFeatures

        private void SetAutoConnectionClose()
        {
            // If neither optional step is needed, this step does not run:
            // Parameters.AutoConnectionClose stays as given, the SDK job handles closing itself,
            // and Disconnect is skipped.
            _autoConnectionClose = Parameters.AutoConnectionClose;
            // Cleared so that the load job leaves the connection open for the commissioning and
            // connection-improvement steps that share it.
            Parameters.AutoConnectionClose = false;
            _flow.Next();
        }

        /// <summary>
        /// The || short-circuits, so the connection-improvement check runs only when commissioning
        /// is not required.
        /// </summary>
        private async Task<bool> IsSetAutoConnectionCloseRequiredAsync() => await IsWriteCommissioningSettingsRequiredAsync() || await IsConnectionImprovementRequiredAsync();
        
        #region Commissioning

        private async void WriteCommissioningSettings()
        {
            // Runs quietly with auto-close off, because this flow owns the connection. The outcome
            // returns through the WriteCommissioningSettingsUseCase callbacks below.
            await _writeCommissioningSettingsUseCase.ExecuteAsync(new WriteCommissioningSettingsUseCase.Parameter
            {
                Asset = Parameters.Asset,
                SettingsDataSource = new Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings.Parameter.DataSource { Asset = Parameters.Asset,  SensorProperties = Parameters.Asset?.Sensor?.Properties },
                AutoConnectionClose = false,
                DispatchStatusEvents = false,
                ShowPopups = false
            }, this);
        }

        private async Task<bool> IsWriteCommissioningSettingsRequiredAsync()
        {
            return await _writeCommissioningSettingsUseCase.IsSupportedAsync(Parameters.Asset?.SensorTypeKey, Parameters.Asset?.FirmwareVersion,
                        new Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings.Parameter.DataSource
                        {
                            Asset = Parameters.Asset,
                            SensorProperties = Parameters.Asset?.Sensor?.Properties
                        });
        }

        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsSuccess(Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings.Result result)
        {
            _flow.Next();
        }

        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsFail(string error)
        {
            _resultMessage = error;
            // A commissioning failure fails the whole flow with true. Even so, the step is marked
            // optional.
            _flow.Fail(true);
        }

        #endregion

        #endregion

        #region Load Measurements

        private async void LoadMeasurements()
        {
            await ExecuteSdkJobAsync();
        }

        void LoadMeasurementsJob.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            // The result is stored even when no asset is set, but the flow moves on or fails only
            // while the shared _asset is non-null.
            _result = result;

            if (_asset != null)
            {
                _resultMessage = message;

                if (isSuccessful)
                {
                    _flow.Next();
                }
                else
                {
                    // A failed load passes false to Fail. The post and commissioning failures pass
                    // true.
                    _flow.Fail(false);
                }
            }
        }

        void LoadMeasurementsJob.ICallback.OnJobStatusChanged(string status)
        {
            DispatchProgress(status);
        }

        /// <summary>
        /// This handler and those below add sensor features while the load job runs. They never
        /// touch the flow, and each is async void, so it may still be running when the job ends.
        /// </summary>
        async void LoadMeasurementsJob.ICallback.OnBatteryRead(SensorFeatureRequest batteryFeature)
        {
            await AddSensorFeatureAsync(batteryFeature);
        }

        async void LoadMeasurementsJob.ICallback.OnSelfTestComplete(SensorFeatureRequest selfTestFeature)
        {
            await AddSensorFeatureAsync(selfTestFeature);
        }

        async void LoadMeasurementsJob.ICallback.OnMeasurementOnDemandComplete(bool successful)
        {
            // The on-demand feature is added only when the collection succeeded. A failure does
            // nothing here.
            if (successful)
                await SetOnDemandRequestFeatureAsync();
        }

        async void LoadMeasurementsJob.ICallback.OnBatteryMatrixRead(SensorFeatureRequest batteryMatrixFeature)
        {
            await AddSensorFeatureAsync(batteryMatrixFeature);
        }

        #endregion

        #region Post Measurements

        private async void PostMeasurements()
        {
            // With no measurement data, nothing is uploaded and the flow ends with the "up to
            // date" message, unless a later step replaces it.
            if (_result?.MeasurementData != null)
            {
                DispatchProgress(Localization.GetString("Text_Uploading"));
                // The upload result arrives through OnPostMeasurementsSuccess or
                // OnPostMeasurementsFail, and those move the flow on.
                await _postMeasurementsUseCase.ExecuteAsync(new PostMeasurementsUseCase.Parameter
                {
                    Asset = _asset,
                    MeasurementData = _result.MeasurementData
                }, this);
            }
            else
            {
                _resultMessage = Localization.GetString("Text_MeasurementUpToDate");
                _flow.Next();
            }
        }

        void PostMeasurementsUseCase.ICallback.OnPostMeasurementsSuccess()
        {
            _resultMessage = Localization.GetString("Text_MeasurementsAdded");
            _flow.Next();
        }

        void PostMeasurementsUseCase.ICallback.OnPostMeasurementsFail(string message)
        {
            _resultMessage = message;
            _flow.Fail(true);
        }

        #endregion

        #region PostFirmvareVersion

        private async void PostFirmwareVersion()
        {
            // The version is posted only when the job read one and it differs from the asset's.
            // For example, an asset at "1.0" with a read result of "1.1" posts "1.1", and a result
            // of "1.0" posts nothing.
            if (_result?.FirmwareVersion != null && _asset.FirmwareVersion != _result.FirmwareVersion)
            {
                await _postFirmwareVersionUseCase.ExecuteAsync(new PostFirmwareVersionUseCase.Parameter { Asset = _asset, FirmwareVersion = _result.FirmwareVersion });
            }

            // Runs whether or not anything was posted. No callback is passed, so the upload
            // outcome never affects the flow.
            _flow.Next();
        }

        #endregion

        #region ApplyConnectionImprovement

        private async void ApplyConnectionImprovement()
        {
            DispatchProgress(Localization.GetString("Text_PleaseWait"));

            // ForceToApply is true, and auto-close, status events and popups are off, because this
            // flow owns the connection and the user-facing messages.
            await _connectionImprovmentUseCase.ExecuteAsync(new ConnectionImprovementUseCase.Parameter
            {
                Asset = Parameters.Asset,
                ForceToApply = true,
                AutoConnectionClose = false,
                DispatchStatusEvents = false,
                ShowPopups = false
            }, this);
        }

        /// <summary>
        /// The sub-use case is asked first, and only then is the caller's opt-in flag checked. It
        /// reads the static _asset, so Initialize must have run.
        /// </summary>
        private async Task<bool> IsConnectionImprovementRequiredAsync() => await _connectionImprovmentUseCase.IsRequiredAsync(_asset) &&
                                                                           Parameters.ApplyConnectionImprovementConfig;

        void ConnectionImprovementUseCase.ICallback.OnConnectionImprovmentFinish(bool isSuccessful)
        {
            // The flow moves on even when the improvement did not succeed.
            _flow.Next();
        }

        #endregion

        #region Disconnect

        private void Disconnect()
        {
            // Stops both helper use cases, whether or not they ran.
            _connectionImprovmentUseCase.Stop();
            _writeCommissioningSettingsUseCase.Stop();

            _flow.Next();
        }
        #endregion

        #region On Final Out

        private async void OnSuccess()
        {
            // The message is shown only when ShowPopups is set. Listeners are notified after the
            // popup is awaited.
            if (!string.IsNullOrEmpty(_resultMessage))
                await ShowMessageAsync(_resultMessage);

            _callbacks.Foreach(p => p.OnMeasurementsSuccess(_result));

            Terminate();
        }

        private async void OnFail(object showMessage = null)
        {
            // The argument is cast to bool, and it decides whether _resultMessage is shown before
            // listeners get the failure.
            if ((bool)showMessage && !string.IsNullOrEmpty(_resultMessage))
                await ShowMessageAsync(_resultMessage);

            _callbacks.Foreach(p => p.OnMeasurementsFail(_resultMessage));

            Terminate();
        }

        #endregion

        #region Auxiliar

        private void Initialize()
        {
            // The caller's Callback is kept, so that Terminate and StopUseCase remove exactly this
            // listener.
            _callback = Callback;

            AddListener(_callback);

            _asset = Parameters.Asset;
            _isExecuting = true;

            // Parameters.Asset must be non-null here. It is marked as communicating until
            // Terminate runs.
            _asset.IsCommunicating = true;
            // Copied into the job parameters before the load job starts.
            Parameters.LastMeasurementTimestamp = _asset.GetLastMeasurementTimestamp();
        }

        private void Terminate()
        {
            _isExecuting = false;
            _asset.IsCommunicating = false;

            // A null status rebuilds the asset's idle status text.
            _asset.MeasurementStatus = AssetUtils.BuildAssetStatus(_asset, null);

            RemoveListener(_callback);
        }

        private void DispatchProgress(string status)
        {
            // Null statuses are ignored, so they neither overwrite the asset status nor reach
            // listeners.
            if (status != null)
            {
                _asset.MeasurementStatus = AssetUtils.BuildAssetStatus(_asset, status);
                _callbacks.Foreach(p => p.OnCommandProgress(status));
            }
        }

        private async Task ShowMessageAsync(string message)
        {
            // When ShowPopups is false, messages are dropped silently.
            if (Parameters.ShowPopups)
            {
                await Popup.ShowMessageAsync(message);
            }
        }

        #endregion

        #region On Demand

        private async Task SetOnDemandRequestFeatureAsync()
        {
            // Needs network access and the "OnDemandDataCollectionRequest" feature for this sensor
            // type and firmware. The feature check runs only when a network is available.
            bool hasOnDemandFeature = _conectivityManager.IsNetworkAvailable();

            if (hasOnDemandFeature)
                hasOnDemandFeature = await SensorFeatureUtils.HasFeatureAsync(Parameters.Asset.SensorType, Parameters.Asset.FirmwareVersion, "OnDemandDataCollectionRequest");

            if (hasOnDemandFeature)
            {
                // Records an on-demand request in the Collecting state for the asset.
                await AddSensorFeatureAsync(_featureFactory.BuildOnDemandRequest(Parameters.Asset, true, OnDemandCollectionStatus.Collecting));
            }
        }

#endregion

        private async Task AddSensorFeatureAsync(SensorFeatureRequest sensorFeature)
        {
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _asset,
                FeatureRequest = sensorFeature
            });
        }

        #endregion

        #region Static

        public static void AddListener(ICallback callback)
        {
            // Null and duplicate listeners are ignored, so each callback is notified at most once
            // per event.
            if (callback != null && !_callbacks.Contains(callback))
                _callbacks.Add(callback);
        }

        public static void RemoveListener(ICallback callback)
        {
            _callbacks.Remove(callback);
        }

        public static bool IsExecuting(string deviceID = null)
        {
            // A null deviceID only asks whether any run is in progress. Otherwise the ID must also
            // equal the shared asset's DeviceID, so a run for another device returns false.
            return _isExecuting && (deviceID?.Equals(_asset?.DeviceID) ?? true);
        }

        #endregion
    }
}
