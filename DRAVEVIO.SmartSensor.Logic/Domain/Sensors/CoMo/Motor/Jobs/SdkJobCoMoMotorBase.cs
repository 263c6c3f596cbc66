/*
 * Adds CoMo motor commands to the shared CoMo job base and gives every motor job empty listener
 * handlers. Each command helper runs an SDK command through ExecuteCommandAsync with this job as
 * the listener, so the SDK reports progress and results to these handlers while the command runs.
 * A subclass overrides only the handlers it needs, as the load-measurements job does for on-demand
 * and battery-matrix events.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public abstract class SdkJobCoMoMotorBase<TParameter, TCallback> : SdkJobCoMoBase<TParameter, TCallback>, ICoMoMotorListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobCoMoMotorBase(ILocalization localization, IPopupManager popup)
           : base(localization, popup)
        {
        }

        protected async Task<CoMoMotorMeasurementsResponse> ReadMeasurementsAsync(CoMoMeasurementsRequest request)
        {
            // The type arguments name, in order, the motor device type, the listener interface the
            // SDK calls, the request type and the response type. No flow event is passed here,
            // unlike the nameplate commands.
            return await ExecuteCommandAsync<CoMoMotorDeviceType, IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoMotorMeasurementsResponse>(
                                            CoMoMotorCommands.Instance.ReadMeasurements,
                                            listener: this,
                                            parameter: request);
        }

        protected async Task<CoMoMotorNameplate> ReadNameplateAsync()
        {
            // The nameplate read takes no input, so the request type is object and no parameter is
            // given. ReadingNameplateEvent is passed as its flow event.
            return await ExecuteCommandAsync<CoMoMotorDeviceType, IReadNameplateListener, object, CoMoMotorNameplate>(
                                        CoMoMotorCommands.Instance.ReadNameplate,
                                        CustomFlowEvents.ReadingNameplateEvent,
                                        listener: this);
        }

        protected async Task<bool> WriteNameplateAsync(CoMoMotorNameplate nameplate)
        {
            // Returns the command's bool outcome. The nameplate must already be in the sensor's
            // model, so callers map it first.
            return await ExecuteCommandAsync<CoMoMotorDeviceType, IWriteNameplateListener, CoMoMotorNameplate, bool>(
                                        CoMoMotorCommands.Instance.WriteNameplate,
                                        CustomFlowEvents.WriteNameplateEvent,
                                        this,
                                        nameplate
                                        );
        }

        #region ICoMoMotorListener

        /// <summary>
        /// Every handler from here on is an empty default, so an event the SDK reports is ignored
        /// unless a subclass overrides its handler.
        /// </summary>
        public virtual void OnNameplateRead(CoMoMotorNameplate nameplate)
        {

        }

        public virtual void OnNoNameplateSet(CoMoMotorNameplate nameplate)
        {

        }

        public virtual void OnNameplateWriteSuccess()
        {

        }

        public virtual void OnResult(CoMoMotorMeasurementsResponse result)
        {

        }

        public virtual void OnResultUpToDate(CoMoMotorMeasurementsResponse measurements)
        {

        }

        public virtual void OnTrendEnd(IEnumerable<CoMoMotorTrendData> trends)
        {

        }

        public virtual void OnTrendProgress(int current, int total)
        {

        }

        public virtual void OnTrendStart(int expectedCount)
        {

        }

        public virtual void OnReadTrendOnDemandComplete(bool isSuccess)
        {

        }

        public virtual void OnTrendOnDemandRead(CoMoMotorTrendData trend)
        {

        }

        public virtual void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix)
        {

        }

        #endregion
    }
}
