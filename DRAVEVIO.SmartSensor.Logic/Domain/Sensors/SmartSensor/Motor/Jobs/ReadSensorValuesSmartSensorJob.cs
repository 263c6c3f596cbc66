/*
 * Motor smart-sensor job that collects sensor feature values and reports them through the callback
 * when the job ends. ExecuteJobAsync runs these steps in order: begin the device session,
 * authenticate, read the tag config, and map it into a feature list. It then appends local default
 * values and, when the firmware supports it, the mapped calibrated data. The list is kept in the
 * _features field between the steps. OnEnd wraps that field in a Result for the caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CalibratedData;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs
{
    public class ReadSensorValuesSmartSensorJob
        : SdkJobSmartSensorMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperSmartSensor _configMapper;
        private readonly SensorCalibratedDataMapperSmartSensor _calibratedDataMapper;
        /// <summary>
        /// Built during ExecuteJobAsync and read later by OnEnd. It stays unassigned if the job
        /// stops before the config is mapped.
        /// </summary>
        private List<SensorFeatureValueRequest> _features;


        public ReadSensorValuesSmartSensorJob(ILocalization localization,
            IPopupManager popup,
            SensorConfigMapperSmartSensor configMapper,
            SensorCalibratedDataMapperSmartSensor calibratedDataMapper) : base(localization, popup)
        {
            _configMapper = configMapper;
            _calibratedDataMapper = calibratedDataMapper;
        }


        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            ISensorInformation sensor = parameter.SensorInfo;

            // Begin
            if (!await BeginAsync(Parameter.SensorInfo.DeviceID)) return;

            // Authenticate
            if (!await AuthenticateAsync()) return;

            // Read config
            SmartSensorTagConfig sensorConfig = await ReadConfigAsync();
            if (sensorConfig == null) return;

            // Map config and read calibrated data
            _features = _configMapper.Map(sensorConfig);
            // The defaults are appended after the mapped config entries. No key de-duplication is
            // done, so a key present in both is sent twice.
            _features.AddRange(GetDefaultValues());

            // Firmware without the "MeasuredCurrent" feature skips the calibrated-data read and
            // ends with only the config and default features.
            if (!await sensor.SensorTypeKey.SensorType
                .HasFeatureAsync(sensor.FirmwareVersion, "MeasuredCurrent"))
            {
                await EndAsync();
            }
            else
            {
                SmartSensorCalibratedData sensorCalibrated = await ReadCalibratedDataAsync();
                // If no calibrated data comes back, the method returns here without calling
                // EndAsync.
                if (sensorCalibrated == null) return;

                SensorCalibratedData calibratedFeatures = _calibratedDataMapper.Map(sensorCalibrated);
                _features.AddRange(calibratedFeatures);

                await EndAsync();
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        /// <summary>
        /// The callback gets the accumulated feature list wrapped in a SensorFeatureRequest,
        /// whatever the value of isSuccessful.
        /// </summary>
        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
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
        /// Builds the locally defined feature values. After a sensor reset it also adds
        /// PowerSavingMode 0 and EnableSpeedSync false. SpeedDirectionCalibration with a null value
        /// is added in every case. Each entry takes its own UtcNow timestamp.
        /// </summary>
        private List<SensorFeatureValueRequest> GetDefaultValues()
        {
            var result = new List<SensorFeatureValueRequest>();

            if (Parameter.IsSensorReset)
            {
                result.Add(new SensorFeatureValueRequest
                {
                    FeatureKey = "PowerSavingMode",
                    FeatureValue = 0,
                    TimeStamp = System.DateTime.UtcNow
                });

                result.Add(new SensorFeatureValueRequest
                {
                    FeatureKey = "EnableSpeedSync",
                    FeatureValue = false,
                    TimeStamp = System.DateTime.UtcNow
                });
            }

            result.Add(new SensorFeatureValueRequest
            {
                FeatureKey = "SpeedDirectionCalibration",
                FeatureValue = null,
                TimeStamp = System.DateTime.UtcNow
            });

            return result;
        }
    }
}
