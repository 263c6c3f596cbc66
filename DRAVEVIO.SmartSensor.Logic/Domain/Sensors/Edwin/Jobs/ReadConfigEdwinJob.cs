/*
 * Reads the configuration settings from an Edwin sensor and maps them into the Result handed to
 * the callback when the job ends. ExecuteJobAsync connects, authenticates and reads the settings,
 * with each step gating the next. Only non-null settings are mapped and followed by
 * EndAsync(true). IsSupportedAsync lets callers check a feature flag for the sensor type and
 * firmware before running the job.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class ReadConfigEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperEdwin _configMapper;
        /// <summary>
        /// Recreated on every execution, so SensorConfig stays unset when a run stops before the
        /// settings are mapped.
        /// </summary>
        private Result _result;

        public ReadConfigEdwinJob(ILocalization localization, IPopupManager popup,
            SensorConfigMapperEdwin configMapper) : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                bool success = await AuthenticateAsync();

                if (success)
                {
                    EdwinSettings sensorConfig = await ReadSettingsAsync();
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
        /// Support is decided only by the "EnableWriteSensorConfig" feature flag for the given
        /// sensor type and firmware version, so this read job is reported as supported exactly
        /// where that flag is enabled.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "EnableWriteSensorConfig");
        }
    }
}
