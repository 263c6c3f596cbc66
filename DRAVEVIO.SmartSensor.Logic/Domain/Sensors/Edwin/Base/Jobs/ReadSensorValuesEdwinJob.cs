/*
 * Produces the list of feature value requests for a sensor and hands it to the callback when the
 * job ends. If the firmware has the EnableWriteSensorConfig feature, the job opens a session,
 * authenticates, reads the settings, maps them with the config mapper, appends the default values
 * and ends the session successfully. Otherwise it reports only the defaults and never touches the
 * device. The _features field carries the result from ExecuteJobAsync to OnEnd. A failed begin,
 * authentication or read leaves it unassigned and skips EndAsync in this method.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs;
using DRAVEVIO.SmartSensor.Logic.Utils;
using ISdkJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Base.Jobs
{
    public class ReadSensorValuesEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperEdwin _configMapper;
        /// <summary>
        /// Written by ExecuteJobAsync and read by OnEnd; it stays null when no step has assigned it
        /// before OnEnd runs.
        /// </summary>
        private List<SensorFeatureValueRequest> _features;

        public ReadSensorValuesEdwinJob(
            ILocalization localization,
            IPopupManager popup,
            SensorConfigMapperEdwin configMapper) : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await IsReadSettingsSupportedAsync())
            {
                var beginSuccessful = await BeginAsync(Parameter.SensorInfo.DeviceID);
                if (beginSuccessful)
                {
                    var result = await AuthenticateAsync();
                    if (result)
                    {
                        EdwinSettings sensorConfig = await ReadSettingsAsync();

                        if (sensorConfig != null)
                        {
                            _features = _configMapper.Map(sensorConfig);
                            // The defaults come after the mapped settings, so the mapped entries
                            // are first in the list; the code does not check whether a key appears
                            // twice.
                            _features.AddRange(GetDefaultValues());
                            await EndAsync(true);
                        }
                    }
                }
            }
            else
            {
                _features = GetDefaultValues(); ;

                // No session was opened on this path, so OnEnd is called directly to deliver the
                // defaults with success and an empty message.
                OnEnd(Device, true, string.Empty);
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, new Result
            {
                SensorFeatures = new SensorFeatureRequest
                {
                    Features = _features
                }
            });
        }

        /// <summary>
        /// Builds two entries, or three when the sensor was reset. The reset entry is the operating
        /// mode as the integer value of Operating. The other two are RunningStateCalibration with a
        /// null value and SetCommissioningSettings as "0". Each entry is stamped with the current
        /// UTC time.
        /// </summary>
        private List<SensorFeatureValueRequest> GetDefaultValues()
        {
            var defaultValues = new List<SensorFeatureValueRequest>();

            if (Parameter.IsSensorReset)
            {
                defaultValues.Add(new SensorFeatureValueRequest
                {
                    FeatureKey = nameof(OperatingMode),
                    FeatureValue = ((int)OperatingMode.Operating).ToString(),
                    TimeStamp = DateTime.UtcNow
                });
            }

            defaultValues.Add(new SensorFeatureValueRequest
            {
                FeatureKey = nameof(SensorFeaturesIdentity.RunningStateCalibration),
                FeatureValue = null,
                TimeStamp = DateTime.UtcNow
            });

            defaultValues.Add(new SensorFeatureValueRequest
            {
                FeatureKey = nameof(SensorFeaturesIdentity.SetCommissioningSettings),
                FeatureValue = "0",
                TimeStamp = DateTime.UtcNow
            });

            return defaultValues;
        }

        private async Task<bool> IsReadSettingsSupportedAsync()
        {
            // The answer depends on the Edwin sensor type and the firmware version in the
            // parameter, so the same job takes different paths for different firmware.
            return await SensorFeatureUtils.HasFeatureAsync(SensorType.Edwin, Parameter.SensorInfo.FirmwareVersion, nameof(SensorFeaturesIdentity.EnableWriteSensorConfig));
        }
    }
}
