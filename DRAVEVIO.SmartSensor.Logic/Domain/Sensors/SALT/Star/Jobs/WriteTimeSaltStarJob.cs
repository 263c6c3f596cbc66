/*
 * Sets a SALT Star sensor's clock as a standalone job: begin, authenticate, write the time, then
 * end as successful. A failure at any step skips the final EndAsync(true), and OnEnd reports only
 * success and message, since this job has no result payload.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime;
using System.Threading.Tasks;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Star.Jobs
{
    public class WriteTimeSaltStarJob : SdkJobSaltStarBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Keeps the callback argument of the current run so OnEnd can reach it; it stays null when
        /// the caller passes none.
        /// </summary>
        private ICallback _callback;
        public WriteTimeSaltStarJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _callback = callback;
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    if (await WriteTimeAsync())
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // Uses the stored field, not the base Callback property, so the outcome goes to
            // whatever callback ExecuteJobAsync last received.
            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
