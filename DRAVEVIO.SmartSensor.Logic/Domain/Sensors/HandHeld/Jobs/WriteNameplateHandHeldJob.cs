/*
 * Writes a nameplate to a handheld sensor. The job parameter's nameplate is mapped to the SDK form
 * and written, and then the sensor clock is set to the current UTC time. The job ends as
 * successful only when both writes return true. OnEnd forwards the outcome and message to the
 * callback.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs
{
    using System.Threading.Tasks;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using static Contracts.Jobs.WriteNameplate;
    using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
    using ICallback = Contracts.Jobs.WriteNameplate.ICallback;
    using ISdkJob = Contracts.Jobs.WriteNameplate.ISdkJob;

    public class WriteNameplateHandHeldJob :
      SdkJobHandHeldBase<Parameter, ICallback>,
      ISdkJob
    {
        private readonly NameplateMapperHandHeld _nameplateMapper;

        public WriteNameplateHandHeldJob(
            ILocalization localization,
            IPopupManager popup,
            NameplateMapperHandHeld nameplateMapper) :
            base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                var sensorNameplate = _nameplateMapper.Map(parameter.Nameplate);

                if (await WriteNameplateAsync(sensorNameplate))
                {
                    // The clock is written only after the nameplate write succeeds, so a failed
                    // nameplate write leaves the clock untouched.
                    if (await WriteTimeAsync())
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
