/*
 * Writes a nameplate to a CoMo pump sensor. The job connects and authenticates, maps the caller's
 * nameplate into the sensor model and writes it. The successful end is signalled only when the
 * write returns true.
 */
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class WriteNameplateCoMoPumpJob : SdkJobCoMoPumpBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperCoMoPump _nameplateMapper;

        public WriteNameplateCoMoPumpJob(
            ILocalization localization,
            IPopupManager popup,
            NameplateMapperCoMoPump nameplateMapper
        ) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // Mapping runs only after authentication, so a failed connection never calls
                    // the mapper.
                    var writeRequest = new CoMoPumpNameplateWriteRequest()
                    {
                        NameplateModel = _nameplateMapper.Map(parameter.Nameplate)
                    };

                    // A false result skips EndAsync(true). The callback then learns the outcome
                    // only through OnEnd.
                    if (await WriteNameplateAsync(writeRequest))
                        await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Only the success flag and message go back; this job collects no result object.
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
