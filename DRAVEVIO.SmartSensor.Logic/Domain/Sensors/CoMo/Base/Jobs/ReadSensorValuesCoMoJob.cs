/*
 * Reads a sensor's settings as feature values. After connecting and authenticating, the job maps
 * the config into a list of feature value requests, adds fixed default entries, and then runs
 * EndAsync(true). OnEnd wraps that list in a Result for the callback. The defaults depend on
 * Parameter.IsSensorReset, which is read from the inherited Parameter property rather than from
 * the method argument.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ReadSensorValuesCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperCoMo _configMapper;
        private List<SensorFeatureValueRequest> _features;

        public ReadSensorValuesCoMoJob(ILocalization localization, IPopupManager popup, 
            SensorConfigMapperCoMo configMapper)
            : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            var isSuccessful = await BeginAsync(Parameter.SensorInfo.DeviceID);
            if (isSuccessful)
            {
                isSuccessful = await AuthenticateAsync();
                if (isSuccessful)
                {
                    var sensorConfig = await ReadConfigAsync();
                    if (sensorConfig != null)
                    {
                        _features = _configMapper.Map(sensorConfig);
                        // Defaults are appended after the mapped values. The list therefore ends
                        // with the reset-only OperatingMode entry, if there is one, followed by
                        // SetCommissioningSettings.
                        _features.AddRange(GetDefaultValues());
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // If the config read never succeeded, Features is whatever _features holds, which is
            // null until a run has mapped a config.
            Callback?.OnJobEnd(isSuccessful, message, new Result(){ SensorFeatures = new SensorFeatureRequest() { Features = _features }});
        }

        /// <summary>
        /// Example: during a sensor reset this returns two entries, OperatingMode set to the
        /// Vibration enum's integer value as a string and SetCommissioningSettings set to "0".
        /// Otherwise it returns only the SetCommissioningSettings entry. Each entry is stamped with
        /// the current UTC time.
        /// </summary>
        private List<SensorFeatureValueRequest> GetDefaultValues()
        {
            var result = new List<SensorFeatureValueRequest>();

            // OperatingMode is only added during sensor reset. Otherwise, reading the config would overwrite the value in our DB
            if (Parameter.IsSensorReset)
            {
                result.Add(new SensorFeatureValueRequest()
                {
                    FeatureKey = "OperatingMode",
                    FeatureValue = ((int)OperatingMode.Vibration).ToString(),
                    TimeStamp = DateTime.UtcNow
                });
            }

            result.Add(new SensorFeatureValueRequest()
            {
                FeatureKey = "SetCommissioningSettings",
                FeatureValue = "0",
                TimeStamp = DateTime.UtcNow
            });

            return result;
        }
    }
}
