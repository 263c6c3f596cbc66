/*
 * Reads a full measurement set from a motor smart sensor and reports it through the job callback.
 * ExecuteJobAsync chains begin, authenticate and read, and each step runs only if the one before
 * succeeded. The request it sends carries a self-test flag, an optional nameplate to restore and
 * optional speed RMS slope and offset values. A successful response is mapped into `_result`,
 * which OnEnd passes to the callback. The battery, self-test and on-demand hooks forward their
 * data to the callback while the job runs, wrapping battery and self-test values as asset
 * features.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs
{
    public class LoadMeasurementsSmartSensorJob : SdkJobSmartSensorMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly MeasurementsMapperSmartSensor _measurementsMapper;
        private readonly NameplateMapperSmartSensor _nameplateMapper;
        private readonly FeatureFactorySmartSensor _featureFactory;
        /// <summary>
        /// Shared between ExecuteJobAsync, which fills it, and OnEnd, which hands it to the
        /// callback.
        /// </summary>
        private Result _result;

        public LoadMeasurementsSmartSensorJob(ILocalization localization, IPopupManager popup, MeasurementsMapperSmartSensor measurementsMapper, NameplateMapperSmartSensor nameplateMapper, FeatureFactorySmartSensor featureFactory) : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
            _nameplateMapper = nameplateMapper;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // A new Result is made on every run so data from an earlier run is never reported; its
            // fields stay unset until MapMeasurements runs.
            _result = new Result();

            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // The `&&` short-circuits, so the asset's self-test check is awaited only when
                    // a self test was requested.
                    var selfTestRequired = Parameter.SelfTestRequest && await parameter.Asset.IsSelfTestRequiredAsync();
                    // Stays null when there is no nameplate to restore; otherwise the app model is
                    // converted to the sensor model.
                    var sensorNameplate = parameter.NameplateToBeRestored == null ? null : _nameplateMapper.Map(parameter.NameplateToBeRestored);
                    // The current time is given in milliseconds, while the last-measurement
                    // timestamp goes into a field named for seconds.
                    var request = new SmartSensorMeasurementsRequest
                    {
                        CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow(),
                        LastMeasurementUnixTimeSeconds = Parameter.LastMeasurementTimestamp,
                        IsSelfTestRequired = selfTestRequired,
                        IsNewSelfTest = true,
                        MeasurementOnDemand = parameter.MeasurementOnDemand,
                        NameplateToBeRestored = sensorNameplate,
                        SpeedMagRMSToBeWritten = GetSlopeAndOffset(parameter.Asset)
                    };

                    var measurements = await ReadMeasurementsAsync(request);

                    // A null response skips mapping and `EndAsync(true)`, so the job does not
                    // report success.
                    if (measurements != null)
                    {
                        // Mapping happens before `EndAsync` because OnEnd reads `_result` when it
                        // forwards the outcome.
                        MapMeasurements(measurements);
                
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnJobStatusChanged(status);
        }

        public override void OnBatteryRead(float batteryVoltage)
        {
            var batteryFeature = _featureFactory.BuildBatteryFeature(Parameter.Asset, batteryVoltage);

            Callback?.OnBatteryRead(batteryFeature);
        }

        /// <summary>
        /// A null self-test result is dropped without a callback.
        /// </summary>
        public override void OnSelfTestComplete(SmartSensorSelfTest result)
        {
            if (result != null)
            {
                var selfTestFeature = _featureFactory.BuildSelfTestFeature(Parameter.Asset, result);

                Callback?.OnSelfTestComplete(selfTestFeature);
            }
        }

        public override void OnReadTrendOnDemandComplete(bool success)
        {
            Callback?.OnMeasurementOnDemandComplete(success);
        }

        /// <summary>
        /// Looks up the "RMSSpeedSlope" and "RMSSpeedOffset" features on the asset's sensor, taking
        /// the first match for each. It returns a value only when both exist. If either is missing,
        /// or the asset, sensor or feature list is null, it returns null and the request carries no
        /// speed RMS values.
        /// </summary>
        private SmartSensorSpeedMagRMS GetSlopeAndOffset(AssetExtendedResponse asset)
        {
            var slope = asset?.Sensor?.Features?.FirstOrDefault(p => p.FeatureKey.Equals("RMSSpeedSlope"));
            var offset = asset?.Sensor?.Features?.FirstOrDefault(p => p.FeatureKey.Equals("RMSSpeedOffset"));

            if (slope != null && offset != null)
            {
                // Each feature value is turned into a string and then parsed as a float.
                return new SmartSensorSpeedMagRMS
                {
                    SpeedMagRMSOffset = ParseUtils.ParseFloat(offset.FeatureValue.ToString()),
                    SpeedMagRMSSlope = ParseUtils.ParseFloat(slope.FeatureValue.ToString())
                };
            }

            return null;
        }

        /// <summary>
        /// Fills the measurement data, nameplate and firmware version on `_result` from the sensor
        /// response, using the job's asset as context for the measurement mapping.
        /// </summary>
        private void MapMeasurements(SmartSensorMeasurementsResponse measurements)
        {
            _result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, measurements);
            _result.Nameplate = _nameplateMapper.Map(measurements.Nameplate);
            _result.FirmwareVersion = measurements.FirmwareVersion;
        }
    }
}
