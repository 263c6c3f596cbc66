/*
 * Disconnects a handheld sensor by opening a session for its device ID and sending the turn-off
 * command. Only if that command returns true is the job ended as successful. OnEnd forwards the
 * outcome and message to the callback, with no result object.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs
{
    using System.Threading.Tasks;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using static Contracts.Jobs.Disconnect;
    using ICallback = Contracts.Jobs.Disconnect.ICallback;
    using ISdkJob = Contracts.Jobs.Disconnect.ISdkJob;

    public class DisconnectHandHeldJob :
      SdkJobHandHeldBase<Parameter, ICallback>,
      ISdkJob
    {
        public DisconnectHandHeldJob(
            ILocalization localization,
            IPopupManager popup)
          : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await TurnOffAsync())
                {
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
