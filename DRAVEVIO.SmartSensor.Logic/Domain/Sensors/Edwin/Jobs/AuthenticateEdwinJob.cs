/*
 * Checks a passkey against an Edwin sensor. It opens a session by device ID, authenticates with
 * the parameter's passkey, and ends the session successfully only when both steps succeed. The
 * callback is kept in a field because OnEnd, not ExecuteJobAsync, reports the outcome.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class AuthenticateEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public AuthenticateEdwinJob(ILocalization localization, IPopupManager popup) : base(localization, popup) { }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Stored before any device step so that OnEnd can reach it.
            _callback = callback;

            var beginSuccessful = await BeginAsync(parameter.SensorInfo.DeviceID);

            if (beginSuccessful)
            {
                var result = await AuthenticateAsync(parameter.Passkey);

                if (result)
                {
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The base handling runs before the callback is told the result.
            base.OnEnd(device, isSuccessful, message);
            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
