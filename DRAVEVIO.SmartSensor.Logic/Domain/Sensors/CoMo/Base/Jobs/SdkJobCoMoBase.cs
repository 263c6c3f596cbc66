/*
 * Base class for jobs that drive one sensor type through its command set. Each protected helper
 * sends one device command through the inherited ExecuteCommandAsync, with a flow event and this
 * job as the listener, so replies come back through the On* handlers declared here. Nearly all
 * handlers are empty virtual hooks for subclasses to override; only the authentication success
 * handler and OnError contain logic. A subclass typically calls BeginAsync, then
 * AuthenticateAsync, then the helpers it needs, and ends with EndAsync(true) on success, while
 * OnError ends the job on failures that the device reports.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public abstract class SdkJobCoMoBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>, ICoMoListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobCoMoBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        /// <summary>
        /// Picks the first non-empty value in this order: the passkey argument, the stored
        /// AuthenticationPassKey, then AuthenticationID. For example, a null argument and an empty
        /// stored passkey fall through to AuthenticationID.
        /// </summary>
        protected async Task<bool> AuthenticateAsync(string passkey = null)
        {
            var password = !string.IsNullOrEmpty(passkey) ? passkey : !string.IsNullOrEmpty(Parameter.SensorInfo.AuthenticationPassKey) ? Parameter.SensorInfo.AuthenticationPassKey : Parameter.SensorInfo.AuthenticationID;
            // Passing this as the listener routes the reply to OnAuthenticateSuccess or OnError on
            // this same job.
            return await ExecuteCommandAsync(CoMoCommands.Instance.Authenticate, CustomFlowEvents.AuthenticatingEvent, this, password);
        }

        protected async Task<bool> AuthenticateResetAsync(string newPassword)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.AuthenticateReset, CustomFlowEvents.AuthenticatingEvent, this, newPassword);
        }

        protected async Task<CoMoTagConfig> ReadConfigAsync()
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.ReadConfig, CustomFlowEvents.ReadingConfig, this);
        }

        protected async Task<bool> WriteConfigAsync(CoMoTagConfig config)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.WriteConfig, CustomFlowEvents.WriteConfig, this, config);
        }

        protected async Task<string> ReadFirmwareAsync()
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.ReadFirmware, CustomFlowEvents.ReadingFirmwareEvent, this);
        }

        protected async Task<bool> ChangeSensorProfileAsync(CoMoSensorProfile profile)
        {
            // No flow event is passed here, and the same holds for the self-test, DFU erase,
            // factory reset and calibration helpers.
            return await ExecuteCommandAsync(CoMoCommands.Instance.ChangeSensorProfile, null, this, profile);
        }

        protected async Task<bool> WriteTimeAsync()
        {
            // The timestamp is taken at call time as UTC epoch milliseconds, so the device
            // receives the time at which the command is built, not the time it is delivered.
            return await ExecuteCommandAsync(CoMoCommands.Instance.WriteTime, CustomFlowEvents.WriteTimeEvent, this, DateUtils.GetUtcEpochMillisNow());
        }

        protected async Task<bool> ChangeOperatingModeAsync(CoMoOperatingMode operatingMode)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.ChangeOperatingMode, CustomFlowEvents.ChangeOperatingModeEvent, this, operatingMode);
        }

        protected async Task<CoMoSelfTest> SelfTestAsync(CoMoSelfTestRequest request)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.ReadSelfTest, null, this, request);
        }

        protected async Task<bool> ActivateBootloaderModeAsync()
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.BootloaderMode, CustomFlowEvents.ActivateBootloaderMode, this);
        }

        protected async Task<CoMoRawData> ReadRawDataAsync(CoMoRawDataRequest request)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.ReadRawData, CustomFlowEvents.ReadingRawDataEvent, this, request);
        }

        protected async Task<bool> ConfigureDfuDataEraseAsync(CoMoDfuDataEraseFlag flag)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.ConfigureDfuDataErase, null, this, flag);
        }

        protected async Task<bool> FactoryResetAsync(CoMoFactoryResetFlag flag)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.FactoryReset, null, this, flag);
        }

        protected async Task<bool> WriteCalibrationDataAsync(CoMoCalibrationData request)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.WriteCalibrationData, null, this, request);
        }

        public virtual void OnAuthenticateSuccess()
        {
            // Reports the stored passkey, not a passkey passed to AuthenticateAsync, and only when
            // that stored passkey is non-null.
            if (Parameter?.SensorInfo?.AuthenticationPassKey != null)
                Callback?.OnAidGenerated(Parameter.SensorInfo.AuthenticationPassKey);
        }

        public virtual void OnAuthenticateResetSuccess()
        {

        }

        /// <summary>
        /// This overload takes a plain voltage; a second OnBatteryRead overload further down takes
        /// a monitoring matrix instead.
        /// </summary>
        public virtual void OnBatteryRead(float batteryVoltage)
        {

        }

        public virtual void OnConfigRead(CoMoTagConfig config) { }

        public virtual void OnConfigWrite() { }

        public virtual void OnFirmwareRead(string firmwareVersion) { }

        public virtual void OnSensorProfileChanged() { }

        public virtual void OnTimeWriteSuccess() { }

        public virtual void OnOperatingModeChanged() { }

        public virtual void OnSelfTestComplete(CoMoSelfTest result) { }

        public virtual void OnSelfTestRequested() { }

        public virtual void OnRawDataStart() { }

        public virtual void OnRawDataProgress(int current, int total) { }

        public virtual void OnRawDataEnd(CoMoRawData result) { }

        public virtual void OnDataEraseConfiguredForDfu() { }

        public virtual void OnFactoryReset() { }

        public virtual void OnBatteryRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix) { }

        public virtual void OnBatteryConfigurationWriteSuccess() { }

        public virtual void OnCalibrationOffsetRead(CoMoCalibrationOffset data) { }

        public virtual void OnCalibrationOffsetWritten() { }

        public virtual void OnCalibrationDataWritten() { }

        public virtual void OnBatteryModeRead(CoMoBatteryMode mode) { }

        /// <summary>
        /// As an async void handler, it returns to the listener's caller at the first await, so the
        /// popup and the job end run afterwards without being awaited by that caller.
        /// </summary>
        public async virtual void OnError(CoMoError error)
        {
            string message = string.Empty;
            switch (error.Type)
            {
                case CoMoErrorType.Command:
                    // A hardware error gets its own busy text, with no code shown to the user.
                    if (error.CommandErrorCode == CoMoErrorCode.HardwareError)
                    {
                        message = Localization.GetString("Text_HardwareBusyError");
                    }
                    else
                    {
                        // Shows both the numeric value and the enum name, so an enum member with
                        // value 3 formats as "3 (Name)" inside the localized template.
                        var errorCodeStr = string.Format("{0} ({1})", (int)error.CommandErrorCode, error.CommandErrorCode);
                        message = string.Format(Localization.GetString("Text_HardwareError"), errorCodeStr);
                    }
                    break;
                // Authentication failures skip the popup: the callback is told, the job ends with
                // no message and DispatchEndEvent.Never, and the return keeps the shared popup and
                // end steps from running.
                case CoMoErrorType.Auth:
                    Callback?.OnAuthError();
                    await EndAsync(false, null, true, DispatchEndEvent.Never);
                    return;
                default:
                    // Any error type other than Command and Auth, including new ones, gets the
                    // generic communication text.
                    message = Localization.GetString("Text_CommunicatingError");
                    break;
            }
            // The message is shown first, and the job then ends as a failure carrying that same
            // text.
            await ShowMessageAsync(message);
            await EndAsync(false, message, false);
        }
    }
}
