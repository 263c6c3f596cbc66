/*
 * Reads a sensor's configuration. After connecting and authenticating, the injected CoMo config
 * mapper converts the raw config from ReadConfigAsync into the app's model and stores it in a
 * Result, and EndAsync(true) runs only if a config came back. OnEnd hands that Result, with the
 * outcome and message, to the callback.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ReadConfigCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperCoMo _sensorConfigMapper;
        private Result _result;

        public ReadConfigCoMoJob(ILocalization localization, IPopupManager popup, SensorConfigMapperCoMo sensorConfigMapper)
            : base(localization, popup)
        {
            _sensorConfigMapper = sensorConfigMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // A new Result is made for each run, so a run that fails before the read still gives
            // OnEnd an empty Result rather than the last run's config.
            _result = new Result();
            var isSuccessful = await BeginAsync(parameter.SensorInfo.DeviceID);
            if (isSuccessful)
            {
                isSuccessful = await AuthenticateAsync();
                if (isSuccessful)
                {
                    var sensorConfig = await ReadConfigAsync();
                    // A null config marks a failed read, and EndAsync is then not called here.
                    if (sensorConfig != null)
                    {
                        _result.SensorConfig = _sensorConfigMapper.Map(sensorConfig);
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful,
            string message)
        {
            Callback?.OnEnd(isSuccessful, message, _result);
        }

        /// <summary>
        /// Reports support for every sensor type and firmware version, as an already completed
        /// task.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
