/*
 * Runs the nameplate write for a CoMo OG sensor. ExecuteJobAsync begins a session on the
 * parameter's device, authenticates and writes CoMoOGMOSchedule.DefaultTemperatureSchedule.
 * EndAsync(true) is called only if every step succeeds. OnEnd reports the success flag and message
 * to the callback without a result object.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    /// <inheritdoc/>
    public class WriteNameplateCoMoOGJob : SdkJobCoMoOGBase<
        WriteNameplate.Parameter,
        WriteNameplate.ICallback>,
        WriteNameplate.ISdkJob
    {
        public WriteNameplateCoMoOGJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(WriteNameplate.Parameter parameter, WriteNameplate.ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                 {
                    // The schedule written is the fixed default from the model type rather than a
                    // value taken from the parameter, so every run sends the same schedule.
                    if(await WriteMOScheduleAsync(CoMoOGMOSchedule.DefaultTemperatureSchedule))
                        await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
