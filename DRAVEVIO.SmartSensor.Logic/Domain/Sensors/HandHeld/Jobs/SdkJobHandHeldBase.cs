/*
 * Gives handheld sensor jobs one object that acts as listener for every handheld command they
 * send. Each protected helper calls ExecuteCommandAsync with a command from
 * HandHeldCommands.Instance and passes this as the listener. The listener methods do nothing by
 * default, so a derived job overrides only the notifications it needs and otherwise relies on the
 * awaited return values. Any handheld error goes through OnError, which shows a localized message
 * and ends the job as failed. Every derived job here calls these helpers only after BeginAsync has
 * returned true.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs
{
    using System.Threading.Tasks;
    using Connectivity.SDK.Core.Model;
    using Connectivity.SDK.Sensor.HandHeld.Configurations;
    using Connectivity.SDK.Sensors.HandHeld.Commands;
    using Connectivity.SDK.Sensors.HandHeld.Listeners;
    using Connectivity.SDK.Sensors.HandHeld.Listeners.Common;
    using Connectivity.SDK.Sensors.HandHeld.Models;
    using Common;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using Contracts.Jobs;
    using IDeviceCommandListener = Connectivity.SDK.Core.Command.IDeviceCommandListener;

    public abstract class SdkJobHandHeldBase<TParameter, TCallback> :
      Common.SdkJobBase<TParameter, TCallback>,
      IHandHeldListener,
      IReadMeasurementsListener,
      IHandHeldProcessorListener,
      IDeviceCommandListener,
      IReadNameplateListener,
      IWriteNameplateListener,
      IReadTrendListener,
      IReadRTCListener,
      IWriteRTCListener,
      ITurnOffListener
      where TParameter : SdkJobParameterBase
      where TCallback : ISdkJobCallback
    {
        public SdkJobHandHeldBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected async Task<HandHeldNameplate> ReadNameplateAsync()
        {
            // The type arguments are device type, listener interface, input and output; when there
            // is no input the type is object and no value is passed.
            return await ExecuteCommandAsync<HandHeldDeviceType, IReadNameplateListener, object, HandHeldNameplate>(
              HandHeldCommands.Instance.ReadNameplate,
              CustomFlowEvents.ReadingNameplateEvent,
              this);
        }

        protected async Task<bool> WriteNameplateAsync(HandHeldNameplate nameplate)
        {
            return await ExecuteCommandAsync<HandHeldDeviceType, IWriteNameplateListener, HandHeldNameplate, bool>(
                HandHeldCommands.Instance.WriteNameplate,
                CustomFlowEvents.WriteNameplateEvent,
                this,
                nameplate);
        }

        protected async Task<HandHeldMeasurement> ReadMeasurementsAsync(HandHeldMeasurementRequest request)
        {
            // Unlike the two nameplate commands, no custom flow event is given for measurements,
            // time or turn-off.
            return await ExecuteCommandAsync<HandHeldDeviceType, IReadMeasurementsListener, HandHeldMeasurementRequest, HandHeldMeasurement>(
              HandHeldCommands.Instance.ReadMeasurements,
              null,
              this,
              request);
        }

        protected async Task<bool> WriteTimeAsync()
        {
            // The clock value is UTC, taken at the moment this helper is called.
            return await ExecuteCommandAsync<HandHeldDeviceType, IWriteRTCListener, System.DateTime, bool>(
              HandHeldCommands.Instance.WriteRTC,
              null,
              this,
              System.DateTime.UtcNow);
        }

        protected async Task<bool> TurnOffAsync()
        {
            return await ExecuteCommandAsync<HandHeldDeviceType, ITurnOffListener, object, bool>(
                HandHeldCommands.Instance.TurnOff,
                null,
                this);
        }

        /// <summary>
        /// No-op listener callbacks; derived jobs override the ones they need, such as the state,
        /// temperature and battery readings.
        /// </summary>
        public virtual void OnEvent(Connectivity.SDK.Core.Command.FlowEventType eventType)
        {
        }

        public virtual void OnNameplateRead(HandHeldNameplate handHeldNameplate)
        {
        }

        public virtual void OnNameplateWriteSuccess()
        {
        }

        public virtual void OnResult(bool result)
        {
        }

        public virtual void OnReadMeasurementSuccess(HandHeldMeasurement measurement)
        {
        }

        public virtual void OnWriteRTCSuccess()
        {
        }

        public virtual void OnStateRead(HandHeldSensorState state)
        {
        }

        public virtual void OnTemperatureRead(ObjectTemperature temperature)
        {
        }

        public virtual void OnMeasurementRead(HandHeldMeasurement measurement)
        {
        }

        public virtual void OnBatteryPercentageRead(byte batteryPercentage)
        {
        }

        public virtual void OnDeviceTurnedOff()
        {
        }

        /// <summary>
        /// Being async void, it returns to its caller at the first await; the message popup is
        /// awaited before the job is ended as failed with the same localized text.
        /// </summary>
        public virtual async void OnError(HandHeldError error)
        {
            var message = Localization.GetString("Text_CommunicatingError");
            await ShowMessageAsync(message);
            await EndAsync(false, message);
        }
    }
}
