/*
 * Changes an Edwin sensor's operating mode after opening a session and authenticating. Only
 * Transport mode touches the device further: the nameplate is read, switched to deep sleep mode
 * and written back, and the job ends successfully only if that write succeeds. Any other mode ends
 * successfully right after authentication, with nothing written. Status changes and the end result
 * are forwarded to the callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    internal class ChangeOperatingModeEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        public ChangeOperatingModeEdwinJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            var beginSuccessful = await BeginAsync(parameter.SensorInfo.DeviceID);

            if (beginSuccessful)
            {
                var result = await AuthenticateAsync();

                if (result)
                {
                    if (parameter.OperatingMode == OperatingMode.Transport)
                    {
                        var nameplateEdwin = await ReadNameplateAsync();
                        // When the read yields null, the job stops without calling EndAsync in
                        // this method.
                        if (nameplateEdwin != null)
                        {
                            // The mode change is made on the nameplate object read above and
                            // reaches the sensor only through the write below.
                            nameplateEdwin.ActivateDeepSleepMode();

                            if (await WriteNameplateAsync(nameplateEdwin))
                                await EndAsync(true);
                        }
                    }
                    else
                        await EndAsync(true);
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
