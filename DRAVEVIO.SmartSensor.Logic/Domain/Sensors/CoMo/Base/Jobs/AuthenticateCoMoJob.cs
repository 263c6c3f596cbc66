/*
 * Authenticates with a sensor using the passkey in the parameter. The job connects by device ID,
 * authenticates, and calls EndAsync(true) only if both steps succeed; a false result stops the
 * sequence without calling EndAsync here. OnEnd runs the base handling first and then reports the
 * outcome to the callback captured at the start of the run.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class AuthenticateCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public AuthenticateCoMoJob(ILocalization localization, IPopupManager popup) 
            : base(localization, popup)
        { }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _callback = callback;
            var isSuccessful = await BeginAsync(parameter.SensorInfo.DeviceID);

            if (isSuccessful)
            {
                isSuccessful = await AuthenticateAsync(parameter.Passkey);

                if (isSuccessful)
                {
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            base.OnEnd(device, isSuccessful, message);
            _callback?.OnJobEnd(isSuccessful, message);
        }

    }
}
