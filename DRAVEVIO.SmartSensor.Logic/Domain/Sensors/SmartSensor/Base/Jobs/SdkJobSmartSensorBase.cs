/*
 * Provides the shared device steps for smart sensor jobs. Each protected async method runs one
 * sensor command through ExecuteCommandAsync, passing the command from the command set, an
 * optional flow event, the job itself as listener, and the command argument where there is one.
 * The class implements the listener interfaces with empty handlers, so a job can pass itself to
 * any command and override only the notifications it needs. A job typically opens the device,
 * calls AuthenticateAsync, then runs its own commands. Command errors arrive in OnError, which
 * reports them and ends the job as failed.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Helpers;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    /// <summary>
    /// TParameter must derive from SdkJobParameterBase, whose SensorInfo supplies the passkey and
    /// authentication ID read by AuthenticateAsync.
    /// </summary>
    public abstract class SdkJobSmartSensorBase<TParameter, TCallback> :
        SdkJobBase<TParameter, TCallback>,
        ISmartSensorListener, IAuthenticateAidListener, IAuthenticateListener, ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>, IAuthenticatePinListener, IAuthenticateResetListener, IDamageReportListener,
        IFactoryResetListener, IReadBatteryListener, IReadFirmwareListener, IReadMacListener, IReadUidListener,
        ISetPowerSavingConfigListener, ISetTimezoneListener, IWriteFirmwareListener, IWriteTimeListener,
        IReadRawDataListener, IFlowEventListener<byte[]>, IDeviceCommandListener, IReadConfigListener, IWriteConfigListener,
        ISetSpeedSyncListener, ISelfTestListener
        where TParameter : Contracts.Jobs.SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        private readonly SmartSensorBaseCommands _commands;

        public SdkJobSmartSensorBase(
            ILocalization localization,
            IPopupManager popup,
            SmartSensorBaseCommands commands = null)
            : base(localization, popup)
        {
            // Falls back to the shared SmartSensorBaseCommands.Instance when no command set is
            // passed in.
            _commands = commands ?? SmartSensorBaseCommands.Instance;
        }

        /// <summary>
        /// Chooses PIN or AID authentication. A non-empty passkey selects the PIN command. That
        /// passkey is the argument, or the sensor's stored AuthenticationPassKey when the argument
        /// is null. Otherwise the sensor's AuthenticationID is sent. An explicit empty argument is
        /// not replaced by the stored passkey, so it leads to AID authentication.
        /// </summary>
        protected async Task<bool> AuthenticateAsync(string passkey = null)
        {
            if (!string.IsNullOrEmpty(passkey ?? Parameter.SensorInfo.AuthenticationPassKey))
            {
                string passkeyStr = passkey ?? Parameter.SensorInfo.AuthenticationPassKey;
                // Parsed with NumberStyles.Any and then narrowed to short, so only values within
                // the short range reach the sensor unchanged.
                var passkeyShort = (short)ParseUtils.ParseInt(passkeyStr, NumberStyles.Any);
                return await AuthenticateWithPasskeyAsync(passkeyShort);
            }

            return await AuthenticateWithAidAsync(Parameter.SensorInfo.AuthenticationID);
        }

        private async Task<bool> AuthenticateWithAidAsync(string aid)
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                IAuthenticateAidListener,
                string,
                bool>(
                _commands.AuthenticateAid,
                CustomFlowEvents.AuthenticatingEvent,
                this,
                aid);
        }

        private async Task<bool> AuthenticateWithPasskeyAsync(short passkey)
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                IAuthenticatePinListener,
                short,
                bool>(
                _commands.AuthenticatePin,
                CustomFlowEvents.AuthenticatingEvent,
                this,
                passkey);
        }

        /// <summary>
        /// Uses the same authenticating flow event as the PIN and AID paths, with the reset request
        /// as the command argument.
        /// </summary>
        protected async Task<bool> AuthenticateResetAsync(AuthenticateResetRequest passwords)
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                IAuthenticateResetListener,
                AuthenticateResetRequest,
                bool>(
                _commands.AuthenticateReset,
                CustomFlowEvents.AuthenticatingEvent,
                this,
                passwords);
        }

        protected async Task<bool> WriteTimeAsync()
        {
            // Sends the current UTC time as milliseconds since the Unix epoch, read at the moment
            // this method is called.
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                IWriteTimeListener,
                long,
                bool>(
                _commands.WriteTime,
                CustomFlowEvents.WriteTimeEvent,
                this,
                DateUtils.GetUtcEpochMillisNow());
        }

        protected async Task<bool> SetTimeZoneAsync(int utcOffset)
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                ISetTimezoneListener,
                int,
                bool>(
                _commands.SetTimezone,
                CustomFlowEvents.SetTimeZoneEvent,
                this,
                utcOffset);
        }

        protected async Task<bool> SetPowerSavingConfigAsync(SmartSensorPowerSavingConfig config)
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                ISetPowerSavingConfigListener,
                SmartSensorPowerSavingConfig,
                bool>(
                _commands.SetPowerSavingConfig,
                CustomFlowEvents.SetPowerSavingIntervalEvent,
                this,
                config);
        }

        /// <summary>
        /// Returns the bytes produced by the ReadRawData command. No flow event is attached, and
        /// progress reaches this listener through OnReadRawDataProgress.
        /// </summary>
        protected async Task<byte[]> ReadRawDataAsync()
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                IReadRawDataListener,
                object,
                byte[]>(
                _commands.ReadRawData,
                null,
                this);
        }

        protected async Task<string> ReadFirmwareAsync()
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                IReadFirmwareListener,
                object,
                string>(
                _commands.ReadFirmware,
                CustomFlowEvents.ReadingFirmwareEvent,
                this);
        }

        protected async Task<SmartSensorTagConfig> ReadConfigAsync()
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                IReadConfigListener,
                object,
                SmartSensorTagConfig>(
                _commands.ReadConfig,
                CustomFlowEvents.ReadingConfig,
                this);
        }

        protected async Task<bool> WriteConfigAsync(SmartSensorTagConfig config)
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                IWriteConfigListener,
                SmartSensorTagConfig,
                bool>(
                _commands.WriteConfig,
                CustomFlowEvents.WriteConfig,
                this,
                config);
        }

        protected async Task<SmartSensorDamageReport> DamageReportAsync()
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                IDamageReportListener,
                object,
                SmartSensorDamageReport>(
                _commands.DamageReport,
                CustomFlowEvents.DamageReportEvent,
                this);
        }

        /// <summary>
        /// Like ReadRawData, the FactoryReset, WriteFirmware, SelfTest, SetSpeedSync and Stop
        /// commands in this class run without a flow event.
        /// </summary>
        protected async Task<bool> FactoryResetAsync()
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                IFactoryResetListener,
                object,
                bool>(
                _commands.FactoryReset,
                null,
                this);
        }

        protected async Task<bool> UpdateFirmwareAsync(SmartSensorFirmware firmware)
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                IWriteFirmwareListener,
                SmartSensorFirmware,
                bool>(
                _commands.WriteFirmware,
                null,
                this,
                firmware);
        }
        
        protected async Task<SmartSensorSelfTest> SelfTestAsync(SmartSensorSelfTestRequest request)
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                ISelfTestListener,
                SmartSensorSelfTestRequest,
                SmartSensorSelfTest>(
                _commands.SelfTest,
                null,
                this,
                request);
        }

        protected async Task<bool> SetSyncSpeedAsync(SmartSensorSpeedSync request)
        {
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                ISetSpeedSyncListener,
                SmartSensorSpeedSync,
                bool>(
                _commands.SetSpeedSync,
                null,
                this,
                request);
        }

        protected async Task<bool> StopAsync()
        {
            // Stop is typed with ISmartSensorProcessorListener as its listener, not with a
            // listener specific to the command.
            return await ExecuteCommandAsync<
                SmartSensorBaseDeviceType,
                ISmartSensorProcessorListener,
                object,
                bool>(
                _commands.Stop,
                null,
                this);
        }
        
        #region ISmartSensorListner
        /// <summary>
        /// These default handlers ignore their notifications. A derived job overrides the ones it
        /// needs, as the raw data job does for progress.
        /// </summary>
        public virtual void OnAuthenticateAidSuccess()
        {
            // Do nothing
        }

        public virtual void OnAuthenticatePinSuccess()
        {
            // Do nothing
        }

        public virtual void OnAidGenerated(string aid)
        {
            // Unlike the other handlers here, this one forwards the generated AID to the job
            // callback instead of ignoring it.
            Callback.OnAidGenerated(aid);
        }

        public virtual void OnAuthenticateResetSuccess()
        {
            // Do nothing
        }

        public virtual void OnTimeWriteSuccess()
        {
            // Do nothing
        }

        public virtual void OnFirmwareRead(string firmwareVersion)
        {
            // Do nothing
        }

        public virtual void OnDamage(SmartSensorDamageReport report)
        {
            // Do nothing
        }

        public virtual void OnNoDamage()
        {
            // Do nothing
        }

        public virtual void OnFactoryResetSuccess()
        {
            // Do nothing
        }

        public virtual void OnTimezoneSet()
        {
            // Do nothing
        }

        public virtual void OnTimeIntervalSetSuccess()
        {
            // Do nothing
        }

        public virtual void OnBatteryRead(float batteryVoltage)
        {
            // Do nothing
        }
        
        public virtual void OnSelfTestComplete(SmartSensorSelfTest result)
        {
            // Do nothing
        }
        
        #endregion

        #region IWriteFirmwareListener

        public virtual void OnFirmwareProgress(int current, int total)
        {
            // do nothing
        }

        public virtual void OnFirmwareVerifing()
        {
            // do nothing
        }

        public virtual void OnFirmwareUpdating()
        {
            // do nothing
        }

        public virtual void OnFirmwareUpdateComplete()
        {
            // do nothing
        }

        #endregion

        #region IReadMacListener

        public virtual void OnMacRead(string mac)
        {
            // Do nothing
        }

        #endregion

        #region IReadUidListener

        public virtual void OnUidRead(string uid)
        {
            // Do nothing
        }

        #endregion

        #region IReadRawDataListener

        /// <summary>
        /// The raw data job overrides this to turn the counts into percentages for its callback.
        /// </summary>
        public virtual void OnReadRawDataProgress(int current, int total)
        {
            // Do nothing
        }

        #endregion

        #region IFlowEventListener

        public virtual void OnResult(byte[] result)
        {
            // Do nothing
        }

        #endregion

        #region IReadConfigListener

        public virtual void OnConfigRead(SmartSensorTagConfig config)
        {
            // Do nothing
        }

        #endregion

        #region IWriteConfigListener
        
        public virtual void OnConfigWrite()
        {
            // Do nothing
        }

        #endregion

        #region ISetSpeedSyncListener

        /// <summary>
        /// Not virtual, so derived jobs cannot replace this handler.
        /// </summary>
        public void OnSetStartSyncComplete()
        {
            // Do nothing
        }

        #endregion

        /// <summary>
        /// Maps a command error to user feedback and ends the job as failed. An Auth error shows no
        /// message. Instead, the callback is told through OnAuthError, and the job is ended with
        /// DispatchEndEvent.Never. Every other error type first shows a localized message, then
        /// ends the job with that message.
        /// </summary>
        public virtual async void OnError(CommandError error)
        {
            string message;
            
            switch (error.Type)
            {
                case CommandErrorType.Hardware:
                    // The localized text is a format string that receives the numeric error code.
                    // For example, code 12 fills its placeholder with 12.
                    message = string.Format(Localization.GetString("Text_HardwareError"), error.Code);
                    await ShowMessageAsync(message);
                    break;
                case CommandErrorType.Maintenance:
                    message = string.Format(Localization.GetString("Text_MaintenanceError"), error.Code);
                    await ShowMessageAsync(message);
                    break;
                case CommandErrorType.Auth:
                    Callback?.OnAuthError();
                    await EndAsync(false, null, true, DispatchEndEvent.Never);
                    // Returning here keeps the job from being ended a second time by the EndAsync
                    // at the bottom.
                    return;
                case CommandErrorType.Lvdau:
                    // Only LVDAU code 319 gets the motor-off text. Any other LVDAU code falls back
                    // to the generic communication error text.
                    if (error.Code == 319)
                    {
                        message = Localization.GetString("Text_MotorOffError");
                    }
                    else
                    {
                        message = Localization.GetString("Text_CommunicatingError");
                    }
                    await ShowMessageAsync(message);
                    break;
                default:
                    message = Localization.GetString("Text_CommunicatingError");
                    await ShowMessageAsync(message);
                    break;
            }

            // Reached by every error type except Auth. At this point, message holds the text that
            // was just shown.
            await EndAsync(false, message, false);
        }
    }
}
