/*
 * Base class for jobs that talk to Edwin sensors. Each protected method wraps one SDK command in
 * ExecuteCommandAsync, passing the job itself as the listener and, for most commands, a flow event
 * that marks the step. Derived jobs call BeginAsync with the device ID, then AuthenticateAsync,
 * then the commands they need, and finally EndAsync(true); they check each result and stop on
 * failure. The listener methods are empty virtual hooks, so each job overrides only the SDK
 * notifications it uses. OnError is the shared failure path: it turns an SDK error into a message
 * or an auth callback and ends the job as failed.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    /// <summary>
    /// Base class for SDK Job Edwin
    /// </summary>
    /// <typeparam name="TParameter">The type of the parameter.</typeparam>
    /// <typeparam name="TCallback">The type of the callback.</typeparam>
    /// <seealso cref="SdkJobBase" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.Common.IEdwinListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IReadMeasurementsListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IEdwinProcessorListener" />
    /// <seealso cref="Connectivity.SDK.Core.Command.IDeviceCommandListener{DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models.EdwinError}" />
    /// <seealso cref="Connectivity.SDK.Core.Command.IFlowEventListener{DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models.EdwinMeasurementResponse}" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IWriteTimeListener" />
    /// <seealso cref="Connectivity.SDK.Core.Command.IFlowEventListener{System.Object}" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IReadNameplateListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IWriteNameplateListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IReadFirmwareRevisionListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IReadHardwareRevisionListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IReadManufacturerNameListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IWriteFirmwareListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IReadSelfTestListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IAuthenticateListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IAuthenticateResetListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IReadRawDataListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IReadSettingsListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IWriteSettingsListener" />
    /// <seealso cref="Connectivity.SDK.Sensors.Edwin.Listeners.IReadTrendOnDemandListener" />
    public abstract class SdkJobEdwinBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>, 
        IReadMeasurementsListener,
        IWriteTimeListener,
        IReadNameplateListener,
        IWriteNameplateListener,
        IReadFirmwareRevisionListener,
        IReadHardwareRevisionListener,
        IReadManufacturerNameListener,
        IWriteFirmwareListener,
        IReadSelfTestListener,
        IAuthenticateResetListener,
        IAuthenticateListener,
        IReadRawDataListener,
        IReadSettingsListener,
        IWriteSettingsListener,
        IReadTrendOnDemandListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        #region Constructor

        public SdkJobEdwinBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Sends the authenticate command with a numeric passkey. This job is the
        /// IAuthenticateListener, so its OnAuthenticateSuccess and OnError hooks receive the
        /// outcome.
        /// </summary>
        protected async Task<bool> AuthenticateAsync(string passkey = null)
        {
            // The passkey is chosen in this order: the argument if it is not null, otherwise the
            // sensor's AuthenticationPassKey. If the chosen string is null or empty,
            // AuthenticationID is used instead. Example: an argument of null, a passkey of "" and
            // an ID of "1234" give "1234", and an argument of "" also falls back to the ID.
            var passKeyStr = string.IsNullOrEmpty(passkey ?? Parameter.SensorInfo.AuthenticationPassKey)
                ? Parameter.SensorInfo.AuthenticationID
                : passkey ?? Parameter.SensorInfo.AuthenticationPassKey;

            // The parsed number is narrowed to 16 bits, so in an unchecked context a value such as
            // 70000 becomes 4464.
            var passKey = (ushort)ParseUtils.ParseInt(passKeyStr);

            return await ExecuteCommandAsync<EdwinDeviceType, IAuthenticateListener, ushort, bool>(
                EdwinCommands.Instance.Authenticate,
                CustomFlowEvents.AuthenticatingEvent,
                listener: this,
                passKey);
        }

        /// <summary>
        /// Sends both passkeys in one EdwinChangePassKey value. OnAuthenticateResetSuccess and
        /// OnAuthenticateResetFail are empty here, so a job that needs the outcome must override
        /// them.
        /// </summary>
        protected async Task<bool> AuthenticateResetAsync(EdwinChangePassKey passwords)
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IAuthenticateResetListener, EdwinChangePassKey, bool>(
                EdwinCommands.Instance.AuthenticateReset,
                CustomFlowEvents.AuthenticatingEvent,
                listener: this,
                passwords);
        }

        /// <summary>
        /// Writes the current time to the sensor as UTC seconds since the Unix epoch, read at the
        /// moment of the call.
        /// </summary>
        protected async Task<bool> WriteTimeAsync()
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IWriteTimeListener, long, bool>(
                EdwinCommands.Instance.WriteTime,
                CustomFlowEvents.WriteTimeEvent,
                listener: this,
                DateUtils.GetUtcEpochSecondsNow());
        }

        /// <summary>
        /// Passes no flow event, unlike most commands here, and returns the response as the command
        /// result.
        /// </summary>
        protected async Task<EdwinMeasurementResponse> ReadMeasurementsAsync(EdwinMeasurementRequest request)
        {
            var result = await ExecuteCommandAsync<EdwinDeviceType, IReadMeasurementsListener, EdwinMeasurementRequest, EdwinMeasurementResponse>(
                EdwinCommands.Instance.ReadMeasurements,
                null,
                listener: this,
                request);

            return result;
        }

        protected async Task<EdwinNameplate> ReadNameplateAsync()
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IReadNameplateListener, object, EdwinNameplate>(
                EdwinCommands.Instance.ReadNameplate,
                CustomFlowEvents.ReadingNameplateEvent,
                listener: this); ;
        }

        protected async Task<bool> WriteNameplateAsync(EdwinNameplate nameplate)
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IWriteNameplateListener, EdwinNameplate, bool>(
                EdwinCommands.Instance.WriteNameplate,
                CustomFlowEvents.WriteNameplateEvent,
                listener: this, nameplate
            );
        }

        protected async Task<string> ReadFirmwareRevisionAsync()
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IReadFirmwareRevisionListener, object, string>(
                EdwinCommands.Instance.ReadFirmwareRevision,
                CustomFlowEvents.ReadingFirmwareEvent,
                listener: this);
        }

        protected async Task<string> ReadManufacturerNameAsync()
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IReadManufacturerNameListener, object, string>(
                EdwinCommands.Instance.ReadManufacturerName,
                CustomFlowEvents.ReadingManufacturerNameEvent,
                listener: this); ;
        }

        protected async Task<string> ReadHardwareRevisionAsync()
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IReadHardwareRevisionListener, object, string>(
                EdwinCommands.Instance.ReadHardwareRevision,
                CustomFlowEvents.ReadingHardwareRevisionEvent,
                listener: this);
        }

        /// <summary>
        /// The type arguments are inferred from the command and the listener, and no flow event is
        /// passed. IWriteFirmwareListener exposes OnFirmwareProgress, which is empty here, for jobs
        /// that want progress.
        /// </summary>
        protected async Task<bool> UpdateFirmwareAsync(EdwinFirmware firmware)
        {
            return await ExecuteCommandAsync(EdwinCommands.Instance.WriteFirmware,
                null, listener: this, firmware);
        }

        /// <summary>
        /// Unlike the other reads, this passes no flow event, with string as the input type and no
        /// input value.
        /// </summary>
        protected async Task<EdwinSelfTestData> ReadSelfTestAsync()
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IReadSelfTestListener, string, EdwinSelfTestData>(
                EdwinCommands.Instance.ReadSelfTest, 
                listener: this
            );
        }

        /// <summary>
        /// Derived jobs treat a null result as a failed read.
        /// </summary>
        protected async Task<byte[]> ReadRawDataAsync()
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IReadRawDataListener, object, byte[]>(
                EdwinCommands.Instance.ReadRawData,
                CustomFlowEvents.ReadingRawDataEvent,
                listener: this);
        }

        /// <summary>
        /// Derived jobs treat a null result as a failed read and stop before writing.
        /// </summary>
        protected async Task<EdwinSettings> ReadSettingsAsync()
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IReadSettingsListener, object, EdwinSettings>(
                EdwinCommands.Instance.ReadSettings,
                CustomFlowEvents.ReadingConfig,
                listener: this); ;
        }

        /// <summary>
        /// The settings object is sent as given, so callers change a read or mapped EdwinSettings
        /// before passing it.
        /// </summary>
        protected async Task<bool> WriteSettingsAsync(EdwinSettings settings)
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IWriteSettingsListener, EdwinSettings, bool>(
                EdwinCommands.Instance.WriteSettings,
                CustomFlowEvents.WriteConfig,
                listener: this, settings);
        }

        /// <summary>
        /// Passes no flow event and returns the trend as the command result.
        /// </summary>
        protected async Task<EdwinTrend> ReadTrendOnDemandAsync(EdwinTrendCurrentRequest request)
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IReadTrendOnDemandListener, EdwinTrendCurrentRequest, EdwinTrend>(
                EdwinCommands.Instance.ReadTrendOnDemand,
                null,
                listener: this, request);
        }
        #endregion

        #region Public Methods

        public virtual void OnAuthenticateResetSuccess(byte[] aesKey)
        {
        }

        public virtual void OnAuthenticateResetFail()
        {
        }

        /// <summary>
        /// The aesKey is not used. The callback hears of the passkey only when the sensor info has
        /// one, and the null checks keep a job with no parameter or sensor info from failing here.
        /// </summary>
        public virtual void OnAuthenticateSuccess(byte[] aesKey)
        {
            if (Parameter?.SensorInfo?.AuthenticationPassKey != null) 
                Callback?.OnAidGenerated(Parameter.SensorInfo.AuthenticationPassKey);
        }

        /// <summary>
        /// Turns each trend progress report into a ReadingHistoricalDataEvent carrying the count.
        /// The trend itself is not kept.
        /// </summary>
        public virtual void OnTrendProgress(EdwinTrend measurement, int count)
        {
            OnEvent(CustomFlowEvents.ReadingHistoricalDataEvent, count);
        }

        public virtual void OnResult(EdwinMeasurementResponse result)
        {
        }

        public virtual void OnReadTrendOnDemandComplete(bool isSuccess)
        {
        }

        public virtual void OnSelfTestComplete(EdwinSelfTestData data)
        {
        }

        public virtual void OnWriteTimeSuccess()
        {
        }

        public virtual void OnNameplateRead(EdwinNameplate nameplate)
        {
        }

        public virtual void OnNameplateWriteSuccess()
        {
        }

        public virtual void OnFirmwareRevisionRead(string firmwareRevision)
        {
        }

        public virtual void OnHardwareRevisionRead(string hardwareRevision)
        {
        }

        public virtual void OnManufacturerNameRead(string manufacturerName)
        {
        }

        /// <summary>
        /// Object overload of OnResult, kept apart from the measurement overload above.
        /// </summary>
        public virtual void OnResult(object result)
        {
        }

        public virtual void OnFirmwareProgress(int current, int total)
        {
        }

        public virtual void OnFirmwareUpdateComplete()
        {
        }

        public virtual void OnSelfTestRead(EdwinSelfTestData selfTestData)
        {
        }

        public virtual void OnRawDataEnd(byte[] data)
        {
        }

        /// <summary>
        /// Empty by default; the raw data job overrides it to report percentages.
        /// </summary>
        public virtual void OnRawDataProgress(int current, int total)
        {
        }

        public virtual void OnSettingsRead(EdwinSettings settings)
        {
        }

        public virtual void OnSettingsWriteComplete()
        {
        }

        /// <summary>
        /// Not virtual, unlike the other hooks, so derived jobs cannot override it, and trends read
        /// on demand get no handling here.
        /// </summary>
        public void OnTrendOnDemandRead(EdwinTrend trend)
        {
        }

        /// <summary>
        /// As async void, this hands no task back, so the steps after the first await finish after
        /// the caller has moved on.
        /// </summary>
        public virtual async void OnError(EdwinError error)
        {
            string message;

            switch (error.Type)
            {
                // Fills the hardware error text with the error code, shows it, and then goes on to
                // end the job with that message.
                case EdwinErrorType.FirmwareCouldNotBeRead:
                    message = string.Format(Localization.GetString("Text_HardwareError"), error.Code);
                    await ShowMessageAsync(message);
                    break;
                // An auth error tells the callback and ends the job without dispatching the end
                // event. The return skips the shared EndAsync below.
                case EdwinErrorType.Auth:
                    Callback?.OnAuthError();
                    await EndAsync(false, dispatchEndEvent: DispatchEndEvent.Never);
                    return;
                // Every other error type gets the generic communicating error text.
                default:
                    message = Localization.GetString("Text_CommunicatingError");
                    await ShowMessageAsync(message);
                    break;
            }

            // Both message cases reach this line, so the job ends as failed with the message that
            // was already shown.
            await EndAsync(false, message);
        }

        #endregion
    }
}
