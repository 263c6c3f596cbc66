/*
 * Connects to the sensor named by the parameter's device ID and authenticates with the passkey the
 * caller supplied. If both steps succeed, it ends the job as successful, and OnEnd forwards the
 * outcome to the stored callback.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class AuthenticateSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public AuthenticateSmartSensorJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Stored before any step runs because OnEnd receives no callback argument and must be
            // able to report to it during this run.
            _callback = callback;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                // Unlike the other jobs, authentication here uses the passkey from the parameter.
                if (await AuthenticateAsync(parameter.Passkey))
                {
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            base.OnEnd(device, isSuccessful, message);
            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
