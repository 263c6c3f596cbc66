/*
 * Reads the nameplate stored on an MSR sensor and converts it into the app's nameplate model.
 * After opening the device and authenticating, it reads the raw nameplate, maps it with the
 * injected mapper into a Result held by the job, and ends the job as successful. Status changes
 * and the final outcome are forwarded to the callback, and the mapped result travels with the end
 * notification.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    public class ReadNameplateMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperMsr _nameplateMapper;
        /// <summary>
        /// Created once in the constructor; if the same instance runs again and the read fails, the
        /// previous Nameplate is still set when OnEnd passes this on.
        /// </summary>
        private readonly Result _result;

        public ReadNameplateMsrJob(ILocalization localization, IPopupManager popup, NameplateMapperMsr nameplateMapper)
            : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
            _result = new Result();
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    MSRNameplateRequest nameplate = await ReadNameplateAsync();
                    // A null nameplate skips both mapping and EndAsync, so Nameplate keeps its
                    // earlier value.
                    if (nameplate != null)
                    {
                        _result.Nameplate = _nameplateMapper.Map(nameplate);
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The second argument is always false here, and _result is passed even on failure,
            // holding whatever Nameplate it had.
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }
}
