/*
 * Base for SALT Star jobs that adds a clock-write step on top of the shared SALT job flow. The job
 * passes itself as the listener, so device events reach this instance, and subclasses call
 * WriteTimeAsync between authentication and their own commands.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Listeners.Common;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Star.Jobs
{
    public abstract class SdkJobSaltStarBase<TParameter, TCallback> : SdkJobSaltBase<TParameter, TCallback>, ISaltStarListener, IWriteTimeListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobSaltStarBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected async Task<bool> WriteTimeAsync()
        {
            // Runs the WriteTime command for the Star device type under the WriteTimeEvent flow
            // event; the awaited bool is the only success signal subclasses check.
            return await ExecuteCommandAsync<SALTStarDeviceType, IWriteTimeListener, object, bool>(SALTStarCommands.Instance.WriteTime, CustomFlowEvents.WriteTimeEvent, this);
        }

        /// <summary>
        /// Left empty because callers learn the outcome from the bool returned by WriteTimeAsync.
        /// </summary>
        public void OnWriteTimeSuccess() { }
    }
}
