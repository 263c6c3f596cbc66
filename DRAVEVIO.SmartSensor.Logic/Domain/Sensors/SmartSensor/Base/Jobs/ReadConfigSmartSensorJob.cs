/*
 * Reads a sensor's tag configuration after connecting and authenticating, maps it into the app's
 * config model and hands it to the callback inside a Result. ExecuteJobAsync fills the Result,
 * OnEnd delivers it, and OnStatusChanged forwards status text to the same callback as it arrives.
 * IsSupportedAsync reports support for every sensor type and firmware version.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class ReadConfigSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperSmartSensor _configMapper;

        /// <summary>
        /// Shared between ExecuteJobAsync, which fills it, and OnEnd, which reports it.
        /// </summary>
        private Result _result;

        public ReadConfigSmartSensorJob(SmartSensorBaseCommands commands, ILocalization localization, IPopupManager popup, SensorConfigMapperSmartSensor configMapper) : base(localization, popup, commands)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // A new Result for each run, so a config from an earlier run is not reported again; if
            // a step fails, SensorConfig stays as the new Result left it.
            _result = new Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    SmartSensorTagConfig sensorConfig = await ReadConfigAsync();
                    // A null config counts as a failed read, so EndAsync(true) is skipped.
                    if (sensorConfig != null)
                    {
                        _result.SensorConfig = _configMapper.Map(sensorConfig);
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
            Callback?.OnEnd(isSuccessful, message, _result);
        }

        /// <summary>
        /// Ignores both arguments and returns true without awaiting anything.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
