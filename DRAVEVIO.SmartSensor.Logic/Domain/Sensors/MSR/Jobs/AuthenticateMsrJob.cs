/*
 * Runs an authentication-only job against an MSR sensor: it opens the device by its ID,
 * authenticates, and ends the job as successful if both steps pass. The callback passed in is kept
 * in a field so the OnEnd override can report the outcome to it.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;
using Device = DRAVEVIO.Connectivity.SDK.Core.Model.Device;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    public class AuthenticateMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;
        public AuthenticateMsrJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _callback = callback;
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // EndAsync is only requested here on success; if either step returns false,
                    // this method returns without calling it.
                    await EndAsync(true, null, false, DispatchEndEvent.Default);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            base.OnEnd(device, isSuccessful, message);
            // Runs after the base end handling, and the null check covers jobs started without a
            // callback.
            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
