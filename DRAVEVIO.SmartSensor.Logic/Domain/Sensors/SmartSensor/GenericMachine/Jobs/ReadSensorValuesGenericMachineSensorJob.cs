/*
 * Connects to a generic machine sensor, authenticates and reads its configuration. The
 * configuration is mapped into a list of feature values, and default values are appended when the
 * parameter marks a sensor reset. `OnEnd` wraps that list in a result for the callback, so the
 * list is the only state shared between execution and reporting.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using ReadSensorValues = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using System.Collections.Generic;
using System;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.GenericMachine.Jobs
{
    public class ReadSensorValuesGenericMachineSensorJob : SdkJobGenericMachineBase<ReadSensorValues.Parameter, ReadSensorValues.ICallback>, ReadSensorValues.ISdkJob
    {
        private readonly SensorConfigMapperSmartSensor _configMapper;
        /// <summary>
        /// Filled only when a configuration was read. Otherwise `OnEnd` reports a result whose
        /// `Features` is null or left over from an earlier run, since the field is not cleared at
        /// the start.
        /// </summary>
        private List<SensorFeatureValueRequest> _features;

        public ReadSensorValuesGenericMachineSensorJob(ILocalization localization, IPopupManager popup, SensorConfigMapperSmartSensor configMapper)
            : base (localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(ReadSensorValues.Parameter parameter, ReadSensorValues.ICallback callback = null)
        {
            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {

                    var sensorConfig = await ReadConfigAsync();

                    if (sensorConfig != null)
                    {
                        // The defaults are appended after the mapped configuration values, so when
                        // keys repeat, the list holds both entries with the default placed last.
                        _features = _configMapper.Map(sensorConfig);

                        _features.AddRange(GetDefaultValues());

                        // Reached only when a configuration was read, so a null configuration
                        // never leads to a successful end from here.
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnStatusChanged(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // A new result is built on every end call, and it wraps the `_features` list as it
            // stands at that moment.
            Callback?.OnJobEnd(isSuccessful, message, new ReadSensorValues.Result
            {
                SensorFeatures = new SensorFeatureRequest
                {
                    Features = _features
                }
            });
        }

        private List<SensorFeatureValueRequest> GetDefaultValues()
        {
            var featureValues = new List<SensorFeatureValueRequest>();

            // On a sensor reset, `PowerSavingMode` is reported as 0 and stamped with the current
            // UTC time. Without a reset, an empty list is returned and nothing is added.
            if (Parameter.IsSensorReset)
            {
                featureValues.Add(new SensorFeatureValueRequest
                {
                    FeatureKey = "PowerSavingMode",
                    FeatureValue = 0,
                    TimeStamp = DateTime.UtcNow
                });
            }

            return featureValues;
        }
    }
}
