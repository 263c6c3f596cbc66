/*
 * Reads a SmartHMI device's configuration and returns it as a list of sensor feature values.
 * ExecuteJobAsync begins the session, reads the configuration, maps it into _features and ends as
 * successful. OnEnd wraps whatever _features holds into a new Result for the callback, so a run
 * that stops before mapping reports a null feature list. Status changes go to the callback's
 * OnStatusChanged rather than the OnJobStatusChanged used by the measurement jobs.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartHMI.Jobs
{
    public class ReadSensorValuesSmartHMIJob : SdkJobSmartHMIBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperSmartHMI _configMapper;
        /// <summary>
        /// Set only once a configuration has been read and mapped; until then it is null, and it is
        /// not cleared between runs.
        /// </summary>
        private List<SensorFeatureValueRequest> _features;

        public ReadSensorValuesSmartHMIJob(
            ILocalization localization, 
            IPopupManager popup,
            SensorConfigMapperSmartHMI configMapper) : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                SmartHMIConfiguration sensorConfig = await ReadConfigAsync();

                if (sensorConfig != null)
                {
                    // The mapper flattens the device configuration into per-feature value requests
                    // that OnEnd sends back.
                    _features = _configMapper.Map(sensorConfig);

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
            // The Result is built at end time, so it always reflects the latest _features, even
            // when isSuccessful is false.
            Callback?.OnJobEnd(isSuccessful, message, new Result
            {
                SensorFeatures = new SensorFeatureRequest
                {
                    Features = _features
                }
            });
        }
    }
}
