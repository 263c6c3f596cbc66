/*
 * Reads basic identity data from a CoMo OG sensor and hands it to the job callback.
 * ExecuteJobAsync runs its steps in order (begin a session on the parameter's device,
 * authenticate, write the time, read the firmware version) and stops at the first step that
 * reports false. EndAsync(true) is reached only when every step succeeds and the firmware string
 * is non-empty. OnEnd then passes the collected result to the callback.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public class ReadNameplateCoMoOGJob : SdkJobCoMoOGBase<
        ReadNameplate.Parameter,
        ReadNameplate.ICallback>,
        ReadNameplate.ISdkJob
    {
        /// <summary>
        /// Recreated at the start of each run, so OnEnd reports only values from the current run.
        /// It is filled step by step, so it may be only partly set when a later step fails.
        /// </summary>
        Contracts.Jobs.ReadNameplate.Result _result;

        public ReadNameplateCoMoOGJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(ReadNameplate.Parameter parameter, ReadNameplate.ICallback callback = null)
        {
            _result = new Contracts.Jobs.ReadNameplate.Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    if (await WriteTimeAsync())
                    {
                        var firmwareVersion = await ReadFirmwareAsync();
                        _result.FirmwareVersion = firmwareVersion;

                        // A null or empty version counts as failure, and the method returns
                        // without calling EndAsync(true).
                        if (!string.IsNullOrEmpty(_result.FirmwareVersion))
                        {
                            _result.Nameplate = new NameplateData() { };
                            await EndAsync(true);
                        }
                    }
                }
            }
        }
        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }
}
