using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.GenericMachine.Jobs
{
    /// <summary>
    /// Base for generic machine jobs: binds the generic machine command set and implements its
    /// listeners with empty defaults, so subclasses override only the events they use.
    /// </summary>
    public abstract class SdkJobGenericMachineBase<TParameter, TCallback> : SdkJobSmartSensorBase<TParameter, TCallback>,
        IReadCumulativeListener, IReadTrendListener, IReadMeasurementsListener, IReadTrendOnDemandListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobGenericMachineBase(ILocalization localization, IPopupManager popup) : base(localization, popup, GenericMachineCommands.Instance)
        {
        }

        /// <summary>
        /// This job is passed as the listener, so the overrides below receive the read events.
        /// </summary>
        protected async Task<GenericMachineMeasurementsResponse> ReadMeasurementsAsync(GenericMachineMeasurementsRequest request)
        {
            return await ExecuteCommandAsync<GenericMachineDeviceType, IReadMeasurementsListener, GenericMachineMeasurementsRequest, GenericMachineMeasurementsResponse>(
                GenericMachineCommands.Instance.ReadMeasurements, null, this, request);
        }

        /// <summary>
        /// Empty defaults; a subclass that does not override one ignores that event.
        /// </summary>
        public virtual void OnCumulativeRead(GenericMachineCumulative cumulative) { }

        public virtual void OnTrendStart(int expectedCount) { }

        public virtual void OnTrendProgress(GenericMachineTrend trend, int current, int total) { }

        public virtual void OnTrendEnd(IEnumerable<GenericMachineTrend> trends) { }

        public virtual void OnResultUpToDate(GenericMachineMeasurementsResponse measurements) { }

        public virtual void OnResult(GenericMachineMeasurementsResponse result) { }

        public virtual void OnReadTrendOnDemandComplete(bool isSuccess) { }

        public virtual void OnTrendOnDemandRead(GenericMachineTrend trend) { }
    }

    /// <summary>
    /// The generic machine sensor keeps no nameplate: writing one authenticates and sets the sensor time, the nameplate goes to the cloud only.
    /// </summary>
    public class WriteNameplateGenericMachineSensorJob : SdkJobGenericMachineBase<WriteNameplate.Parameter, WriteNameplate.ICallback>, WriteNameplate.ISdkJob
    {
        public WriteNameplateGenericMachineSensorJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(WriteNameplate.Parameter parameter, WriteNameplate.ICallback callback = null)
        {
            // && short-circuits: a false step skips the rest, and only all three succeeding ends
            // the job successfully.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync() && await WriteTimeAsync())
                await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);
    }
}
