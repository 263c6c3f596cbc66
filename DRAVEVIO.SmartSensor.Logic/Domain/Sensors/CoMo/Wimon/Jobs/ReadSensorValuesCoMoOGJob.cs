/*
 * Gathers a CoMo OG sensor's current settings as one flat list of feature values. ExecuteJobAsync
 * begins a session, authenticates, reads the sensor configuration and then the WirelessHART
 * settings. Each mapper turns its block into SensorFeatureValueRequest items that go into one
 * shared list, followed by fixed default entries. EndAsync(true) runs only when both reads return
 * non-null, and OnEnd wraps the list in a SensorFeatureRequest for the callback.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.WirelessHart;
using DRAVEVIO.SmartSensor.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public class ReadSensorValuesCoMoOGJob : SdkJobCoMoOGBase<Contracts.Jobs.ReadSensorValues.Parameter,
        Contracts.Jobs.ReadSensorValues.ICallback>,
        Contracts.Jobs.ReadSensorValues.ISdkJob
    {
        private readonly SensorConfigMapperCoMo _configMapper;

        private readonly WHSettingsMapperCoMoOG _whSettingsMapper;

        /// <summary>
        /// Shared between ExecuteJobAsync, which builds it, and OnEnd, which reports it. It is
        /// assigned only after the configuration read returns non-null, so a run that stops before
        /// that point leaves it untouched.
        /// </summary>
        private List<SensorFeatureValueRequest> _features;

        public ReadSensorValuesCoMoOGJob(ILocalization localization, IPopupManager popup, SensorConfigMapperCoMo configMapper, WHSettingsMapperCoMoOG wHSettingsMapper)
            : base(localization, popup)
        {
            _configMapper = configMapper;
            _whSettingsMapper = wHSettingsMapper;
        }

        protected override async Task ExecuteJobAsync(Contracts.Jobs.ReadSensorValues.Parameter parameter, Contracts.Jobs.ReadSensorValues.ICallback callback = null)
        {
            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var sensorConfig = await ReadConfigAsync();

                    if (sensorConfig != null)
                    {
                        // The configuration mapper creates the list and the later steps append to
                        // it, so configuration entries come first in the reported order.
                        _features = _configMapper.Map(sensorConfig);

                        var whSettings = await ReadWirelessHartSettingsAsync();

                        if(whSettings != null)
                        {
                            // The true flag is passed here, while ReadWHSettingsCoMoOGJob maps the
                            // same settings type with false.
                            var whSensorFeatures = _whSettingsMapper.Map(whSettings, true);

                            _features.AddRange(whSensorFeatures);

                            _features.AddRange(GetDefaultValues());

                            await EndAsync(true);
                        }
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
            Callback?.OnJobEnd(isSuccessful, message, new Contracts.Jobs.ReadSensorValues.Result
            {
                SensorFeatures = new SensorFeatureRequest
                {
                    Features = _features
                }
            });
        }

        /// <summary>
        /// Builds the fixed entries appended after the sensor's own values, each set to "0" and
        /// stamped with the current UTC time. Example: with IsSensorReset true the list holds
        /// OperatingMode then SetCommissioningSettings; with it false, only
        /// SetCommissioningSettings.
        /// </summary>
        private List<SensorFeatureValueRequest> GetDefaultValues()
        {
            var features = new List<SensorFeatureValueRequest>();

            if (Parameter.IsSensorReset)
            {
                features.Add(new SensorFeatureValueRequest
                {
                    FeatureKey = "OperatingMode",
                    FeatureValue = 0.ToString(),
                    TimeStamp = DateTime.UtcNow
                });

            }

            features.Add(new SensorFeatureValueRequest
            {
                FeatureKey = "SetCommissioningSettings",
                FeatureValue = 0.ToString(),
                TimeStamp = DateTime.UtcNow
            });

            return features;
        }
    }
}
