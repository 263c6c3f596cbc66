/*
 * Adds the pump-specific commands and listener events to the generic CoMo job base. Each helper
 * runs one pump command through ExecuteCommandAsync and passes this job as the listener. Sensor
 * events raised during a command therefore reach this class's listener methods. These are empty
 * virtual defaults, so a concrete job overrides only the events it uses. The helpers await the
 * command and return its typed result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    /// <summary>
    /// Implements ICoMoPumpListener so a job instance can be handed directly to the pump commands
    /// as their listener.
    /// </summary>
    public abstract class SdkJobCoMoPumpBase<TParameter, TCallback> : SdkJobCoMoBase<TParameter, TCallback>,
        ICoMoPumpListener where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobCoMoPumpBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        #region Helper methods
        protected async Task<CoMoPumpMeasurementsResponse> ReadMeasurementsAsync(CoMoMeasurementsRequest request)
        {
            // Unlike the nameplate helpers, no custom flow event is passed here, so the request
            // and listener are given by name.
            return await ExecuteCommandAsync<
                CoMoPumpDeviceType, IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoPumpMeasurementsResponse
            >(CoMoPumpCommands.Instance.ReadMeasurements, parameter: request, listener: this);
        }

        protected async Task<CoMoPumpNameplate> ReadNameplateAsync(CoMoPumpNameplateReadRequest request)
        {
            // The arguments are passed by position: command, flow event for reading the nameplate,
            // listener, request.
            return await ExecuteCommandAsync<
                CoMoPumpDeviceType, IReadNameplateListener, CoMoPumpNameplateReadRequest, CoMoPumpNameplate
            >(CoMoPumpCommands.Instance.ReadNameplate, CustomFlowEvents.ReadingNameplateEvent, this, request);
        }

        protected async Task<bool> WriteNameplateAsync(CoMoPumpNameplateWriteRequest request)
        {
            // The bool result is the write outcome. Callers end the job successfully only when it
            // is true.
            return await ExecuteCommandAsync<
                CoMoPumpDeviceType, IWriteNameplateListener, CoMoPumpNameplateWriteRequest, bool
            >(CoMoPumpCommands.Instance.WriteNameplate, CustomFlowEvents.WriteNameplateEvent, this, request);
        }

        #endregion

        #region Listener events
        /// <summary>
        /// Empty defaults let a subclass override only the listener events it needs. The others are
        /// ignored.
        /// </summary>
        public virtual void OnNameplateRead(CoMoPumpNameplate nameplate)
        {
        }

        public virtual void OnNoNameplateSet(CoMoPumpNameplate nameplate)
        {
        }

        public virtual void OnNameplateWriteSuccess()
        {
        }

        public virtual void OnResult(CoMoPumpMeasurementsResponse result)
        {
        }

        public virtual void OnResultUpToDate(CoMoPumpMeasurementsResponse measurements)
        {
        }

        public virtual void OnTrendEnd(IEnumerable<CoMoPumpTrendData> trends)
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

        public virtual void OnTrendOnDemandRead(CoMoPumpTrendData trend)
        {
        }

        public virtual void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix result)
        {
        }

        #endregion
    }
}
