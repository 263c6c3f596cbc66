/*
 * Shared runner for use cases that drive a sensor SDK job. ExecuteAsync stores the parameters and
 * callback and resolves the job and sensor helpers keyed by the sensor type. It then runs the
 * subclass's ExecuteUseCaseAsync, either inside a Bluetooth LE operation or directly for REST over
 * Wi-Fi. Subclasses call ExecuteSdkJobAsync, which runs the job with this object as its callback
 * and then corrects the asset's sensor values. The same object handles the job's authentication
 * callbacks: an auth error prompts for a password and reruns the job, and a changed authentication
 * ID triggers a passkey post.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public abstract class SdkBaseUseCase<TSdkJob, TParameter, TCallback> : IUseCase<TParameter, TCallback>,
        ISdkJobCallback
        where TSdkJob : ISdkJob
        where TParameter : SdkJobParameterBase
    {
        /// <summary>
        /// Resolved from DependencyManager in the parameterless constructor, which every subclass
        /// constructor runs.
        /// </summary>
        private readonly CorrectSensorValuesUseCase _correctSensorValuesUseCase;
        private readonly PostPasswordUseCase _postPasswordUseCase;
        private ISensorUtils _sensorUtils;
        /// <summary>
        /// Records whether a progress popup was already showing when the run began. OnAuthError
        /// uses it to decide whether to show the popup again after a password is entered.
        /// </summary>
        private bool _isProgressShown;

        protected IApiInvoker ApiInvoker { get; set; }
        protected IPopupManager Popup { get; set; }
        protected ILocalization Localization { get; set; }
        protected IAppLogger Logger { get; set; }
        protected TSdkJob SdkJob { get; private set; }
        protected TParameter Parameters { get; private set; }
        protected TCallback Callback { get; private set; }

        public SdkBaseUseCase()
        {
            _correctSensorValuesUseCase = DependencyManager.Resolve<CorrectSensorValuesUseCase>();
            _postPasswordUseCase = DependencyManager.Resolve<PostPasswordUseCase>();
        }

        public async Task ExecuteAsync(TParameter parameters, TCallback callback = default(TCallback))
        {
            Parameters = parameters;
            Callback = callback;

            // Resolved on every run, keyed by the sensor type. A null result means the type has no
            // such job, and the run ends through OnFail.
            SdkJob = DependencyManager.ResolveKeyed<TSdkJob>(parameters.SensorInfo.SensorTypeKey);

            if (SdkJob == null)
            {
                OnFail(Localization.GetString("Error_FeatureNotSupportedForTheAsset"));
                return;
            }

            Logger.Log($"{GetType().Name} is started");

            _isProgressShown = Popup.IsProgressShown();

            _sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(parameters.SensorInfo.SensorTypeKey);

            // For any other communication type neither branch runs, and the run ends without
            // calling ExecuteUseCaseAsync or OnFail.
            var communicationType = SensorTypeUtils.GetCommunicationType(parameters.SensorInfo.SensorTypeKey);

            if (communicationType == CommunicationType.BluetoothLE)
            {
                // Errors from the Bluetooth wrapper reach OnFail. When absent, the sensor range
                // defaults to Low and popups default to shown.
                await BluetoothUtils.InvokeBleOperationAsync(
                    () => ExecuteUseCaseAsync(),
                    error => OnFail(error),
                    parameters?.Asset?.SensorRange ?? SensorRange.Low,
                    parameters?.ShowPopups ?? true);
            }
            else if (communicationType == CommunicationType.RestApiOverWiFi)
            {
                await ExecuteUseCaseAsync();
            }
        }

        public void Stop()
        {
            // There is nothing to stop before ExecuteAsync has run.
            if (Parameters == null)
                return;

            Logger.Log($"{GetType().Name} is stopped");

            // Cleared first, so callbacks that arrive after Stop find no caller to notify.
            Callback = default(TCallback);

            StopUseCase();

            SdkJob?.Dispose();
        }

        public bool IsSupported(SensorTypeKey sensorTypeKey)
        {
            return DependencyManager.IsSupported<TSdkJob>(sensorTypeKey);
        }

        protected async Task ExecuteSdkJobAsync()
        {
            // Passes this object as the job's callback, so the explicit ISdkJobCallback members
            // and the subclass's job-specific members handle what the job reports. Value
            // correction runs after this call returns, whatever the job's outcome.
            await SdkJob.ExecuteAsync(Parameters, this);

            await _correctSensorValuesUseCase.ExecuteAsync(new CorrectSensorValuesUseCase.Parameters()
            {
                Asset = Parameters.Asset
            });
        }

        protected abstract Task ExecuteUseCaseAsync();

        protected abstract void OnFail(string error);

        protected virtual void StopUseCase()
        {
        }

        void ISdkJobCallback.OnAuthError()
        {
            // Clears the rejected passkey before OnAuthError prompts for a new one.
            if (Parameters.SensorInfo.AuthenticationPassKey != null)
                Parameters.SensorInfo.AuthenticationPassKey = null;

            OnAuthError();
        }

        void ISdkJobCallback.OnAidGenerated(string aid)
        {
            // Only a changed ID is stored and acted on; a repeat of the same ID does nothing.
            if (aid != Parameters.SensorInfo.AuthenticationID)
            {
                Parameters.SensorInfo.AuthenticationID = aid;

                OnAidGenerated(aid);
            }
        }

        async void ISdkJobCallback.OnStepFail(string stepKey, System.Exception exception)
        {
            var sensor = Parameters.SensorInfo;
            // Posts an error-level app log with the in-memory log attached. The log names the
            // failed step and the sensor's type, device ID and firmware.
            await ApiInvoker.InvokeAsync<bool>(
                Common.Network.Apis.AppLogApi.PostAppLog(new AppLogRequest
                {
                    LogType = LogType.AppMonitoring,
                    LogLevel = LogLevelType.Error,
                    FeedbackMessage = $"{stepKey} Failed ({sensor.SensorTypeKey.SensorType} {sensor.DeviceID} FW {sensor.FirmwareVersion})",
                    Error = $"{exception.GetType().Name} : {exception.Message}",
                    AttachLogFile = true,
                    LogFile = new AppLogFileContent
                    {
                        IsCompressed = false,
                        LogFileContent = Logger.GetLogsInMemory()
                    },

                    OsVersion = DeviceParameterUtils.GetOsVersion(),
                    AppVersion = DeviceParameterUtils.GetAppVersion(),
                    DeviceUID = DeviceParameterUtils.GetDeviceUid(),
                    AppBuildType = nameof(BuildConfigurationType.Release)
                })
            );
        }

        protected virtual async void OnAuthError()
        {
            // Ok stores the entered password and reruns the job together with value correction.
            // Any other result cancels the job.
            await Popup.ShowEnterPasswordPopupAsync(_sensorUtils.GetPasswordInformation(), async (result, password) =>
            {
                if (result == DialogResult.Ok)
                {
                    // The progress popup is shown again only if it was showing when the run
                    // started.
                    if (_isProgressShown)
                        await Popup.ShowProgressAsync(null);

                    Parameters.SensorInfo.AuthenticationPassKey = password;
                    await ExecuteSdkJobAsync();
                }
                else
                {
                    await SdkJob.CancelAsync();
                }
            });
        }

        protected virtual async void OnAidGenerated(string aid)
        {
            var sensorIdentifier = Parameters.SensorInfo.DeviceID;
            var sensorPasskey = Parameters.SensorInfo.AuthenticationPassKey;

            // An empty device ID skips the post. The passkey sent may be null if none was set.
            if (!string.IsNullOrEmpty(sensorIdentifier))
            {
                await _postPasswordUseCase.ExecuteAsync(new PostPasswordUseCase.Parameter
                {
                    Asset = Parameters.Asset,
                    WithoutAsset = Parameters.WithoutAsset,
                    Passkey = sensorPasskey
                });
            }
        }
    }
}
