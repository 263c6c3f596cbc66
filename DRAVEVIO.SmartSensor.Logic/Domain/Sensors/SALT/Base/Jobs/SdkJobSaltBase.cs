/*
 * Serves as the base class for jobs that drive SALT devices through the connectivity SDK. Each
 * protected helper runs one SALT command through the shared ExecuteCommandAsync and passes this
 * object as the listener, and the command's result comes back as the awaited value. Most helpers
 * also pass a CustomFlowEvents value; the measurements, self-test, turn on/off and purge helpers
 * pass null instead. The listener callbacks are empty virtual methods that derived jobs may
 * override. Errors are handled here in one place: auth errors notify the callback and end the job,
 * and any other error shows a localized message and ends the job as failed.
 */
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Device = DRAVEVIO.Connectivity.SDK.Core.Model.Device;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    /// <summary>
    /// Implementing ISALTListener is what lets every helper pass this as the command listener.
    /// </summary>
    public abstract class SdkJobSaltBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>, ISALTListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobSaltBase(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        /// <summary>
        /// The four type arguments follow the same pattern in every helper: device type, listener
        /// interface, request type and result type. No request argument is given here, and the bool
        /// result is what jobs check before they continue.
        /// </summary>
        protected async Task<bool> AuthenticateAsync()
        {
            return await base.ExecuteCommandAsync<SALTDeviceType, IAuthenticateListener, string, bool>(SALTCommands.Instance.Authenticate, CustomFlowEvents.AuthenticatingEvent, this);
        }

        /// <summary>
        /// Passes the new PIN as the request and uses the same flow event as plain authentication.
        /// </summary>
        protected async Task<bool> AuthenticateResetAsync(string newPin)
        {
            return await base.ExecuteCommandAsync<SALTDeviceType, IAuthenticateResetListener, string, bool>(SALTCommands.Instance.AuthenticateReset, CustomFlowEvents.AuthenticatingEvent, this, newPin);
        }

        protected async Task<SALTNameplate> ReadNameplateAsync()
        {
            return await base.ExecuteCommandAsync<SALTDeviceType, IReadNameplateListener, object, SALTNameplate>(SALTCommands.Instance.ReadNameplate, CustomFlowEvents.ReadingNameplateEvent, this);
        }

        protected async Task<bool> WriteNameplateAsync(SALTNameplate request)
        {
            return await base.ExecuteCommandAsync<SALTDeviceType, IWriteNameplateListener, SALTNameplate, bool>(SALTCommands.Instance.WriteNameplate, CustomFlowEvents.WriteNameplateEvent, this, request);
        }

        protected async Task<SALTMeasurementsResponse> ReadMeasurementsAsync(SALTMeasurementsRequest request)
        {
            // Unlike the nameplate and firmware reads, no flow event is given for measurements.
            return await base.ExecuteCommandAsync<SALTDeviceType, IReadMeasurementsListener, SALTMeasurementsRequest, SALTMeasurementsResponse>(SALTCommands.Instance.ReadMeasurements, null, this, request);
        }

        protected async Task<string> ReadFirmwareVersionAsync()
        {
            return await base.ExecuteCommandAsync<SALTDeviceType, IReadFirmwareListener, object, string>(SALTCommands.Instance.ReadFirmware, CustomFlowEvents.ReadingFirmwareEvent, this);
        }

        protected async Task<SALTSelfTest> ReadSelfTestAsync()
        {
            return await base.ExecuteCommandAsync<SALTDeviceType, IReadSelfTestListener, object, SALTSelfTest>(SALTCommands.Instance.ReadSelfTest, null, this);
        }

        protected async Task<bool> TurnOnOffAsync(bool turnOn)
        {
            // The flag itself is the request: true turns the device on and false turns it off.
            // WriteNameplateSaltJob calls this with true after a successful write.
            return await ExecuteCommandAsync<SALTDeviceType, ITurnOnOffListener, bool, bool>(SALTCommands.Instance.TurnOnOff, null, this, turnOn);
        }

        protected async Task<bool> PurgeAsync(CancellationToken cancellation = default)
        {
            // This is the only helper that forwards a cancellation token, so the request slot is
            // filled explicitly with null to keep the token in its position.
            return await ExecuteCommandAsync<SALTDeviceType, IPurgeListener, object, bool>(SALTCommands.Instance.StartPurge, null, this, null, cancellation);
        }
       #region Implementation of ISALTListener

        /// <summary>
        /// These listener methods do nothing by default, because helper results already come back
        /// as return values. A job only needs to override one to react to that event itself.
        /// </summary>
        public virtual void OnAuthenticateSuccess()
        {
            /* Do nothing by default */
        }

        public virtual void OnAuthenticateResetSuccess()
        {
            /* Do nothing by default */
        }

        /// <summary>
        /// blockTime is ignored unless a derived job overrides this method.
        /// </summary>
        public virtual void OnPinBlocked(ushort blockTime)
        {
            /* Do nothing by default */
        }

        public virtual void OnWriteNameplateSuccess()
        {
            /* Do nothing by default */
        }

        public virtual void OnReadNameplateSuccess(SALTNameplate nameplate)
        {
            /* Do nothing by default */
        }

        public virtual void OnMeasurementsRead(SALTMeasurementsResponse measurement)
        {
            /* Do nothing by default */
        }

        public virtual void OnSelfTestRead(SALTSelfTest selfTest)
        {
            /* Do nothing by default */
        }

        public virtual void OnReadTrendCurrent(SALTTrend trend)
        {
            /* Do nothing by default */
        }

        public virtual void OnFirmwareRead(string firmwareVersion)
        {
            /* Do nothing by default */
        }


        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        /// <param name="turnedOn"></param>
        public virtual void OnTurnedOnOff(bool turnedOn)
        {
            /* Do nothing by default */
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        /// <param name="status"></param>
        public virtual void OnPurgeStatusChanged(SALTPurgeStatus status)
        {
            /* Do nothing by default */
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public virtual void OnWriteCartridgeInfoSuccess()
        {
            /* Do nothing by default */
        }

        #endregion

        #region Implementation of IDeviceCommandListener

        /// <summary>
        /// Because this method is async void, callers cannot await it, and exceptions from the
        /// awaited calls are not returned through a task.
        /// </summary>
        public virtual async void OnError(SALTError error)
        {
            switch (error.Type)
            {
                // Auth errors call OnAuthError first and then end the job as failed with no
                // message. They pass true and DispatchEndEvent.Never instead of the values used in
                // the default branch.
                case SALTErrorType.Auth:
                    Callback?.OnAuthError();
                    await EndAsync(false, null, true, DispatchEndEvent.Never);
                    break;
                default:
                    // For any other error, the same localized text is shown and then used as the
                    // end message, so the callback receives what the user saw.
                    var message = Localization.GetString("Text_CommunicatingError");
                    // The message is awaited before ending, so the job ends only after the display
                    // call completes.
                    await ShowMessageAsync(message);
                    await EndAsync(false, message, false);
                    break;
            }
        }

        #endregion
    }
}
