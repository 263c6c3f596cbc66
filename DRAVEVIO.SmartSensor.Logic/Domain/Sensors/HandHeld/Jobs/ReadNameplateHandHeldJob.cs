/*
 * Reads a handheld sensor's nameplate. After BeginAsync succeeds, it runs the nameplate read
 * command, maps the returned nameplate into _result and ends the job as successful. Status changes
 * are forwarded to the callback as they arrive.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs
{
    using System.Threading.Tasks;
    using Connectivity.SDK.Sensors.HandHeld.Models;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using static Contracts.Jobs.ReadNameplate;
    using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
    using ICallback = Contracts.Jobs.ReadNameplate.ICallback;
    using ISdkJob = Contracts.Jobs.ReadNameplate.ISdkJob;

    public class ReadNameplateHandHeldJob :
      SdkJobHandHeldBase<Parameter, ICallback>,
      ISdkJob
    {
        private readonly NameplateMapperHandHeld _nameplateMapper;
        private Result _result;

        public ReadNameplateHandHeldJob(
            ILocalization localization,
            IPopupManager popup,
            NameplateMapperHandHeld nameplateMapper)
          : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                var sensorNameplate = await ReadNameplateAsync();

                // When the read returns null, EndAsync is not called here and _result keeps no
                // nameplate.
                if (sensorNameplate != null)
                {
                    _result.Nameplate = _nameplateMapper.Map(sensorNameplate);

                    await EndAsync(true);
                }
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // _result is passed whatever the outcome; after a failed or empty read it is the fresh
            // Result created at the start of the run.
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }
}
