/*
 * Connects to a generic machine sensor, authenticates, and reads the measurements stored on it,
 * asking for a self-test only when both the parameter and the asset check call for one. The
 * response is mapped into a result object that the job reports through the callback when it ends.
 * Battery, self-test and on-demand events raised while the job runs are turned into features or
 * flags and forwarded to the same callback. `_result` is shared state: `ExecuteJobAsync` recreates
 * it and fills it, and `OnEnd` hands it out.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using System.Threading.Tasks;
using LoadMeasurements = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.GenericMachine.Jobs
{
    /// <summary>
    /// Logic for reading the measurements stored on a generic machine sensor
    /// </summary>
    public class LoadMeasurementsGenericMachineSensorJob : SdkJobGenericMachineBase<LoadMeasurements.Parameter, LoadMeasurements.ICallback>, LoadMeasurements.ISdkJob
    {
        private readonly MeasurementsMapperGenericMachine _measurementsMapper;
        private readonly FeatureFactorySmartSensorBase _featureFactory;
        /// <summary>
        /// Created anew at the start of each execution and read by `OnEnd`, so the callback gets
        /// whatever `MapMeasurements` stored before the job ended. If no response arrives,
        /// `MeasurementData` and `FirmwareVersion` are left unset.
        /// </summary>
        private LoadMeasurements.Result _result;

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="localization"></param>
        /// <param name="popup"></param>
        /// <param name="measurementsMapper"></param>
        /// <param name="featureFactory"></param>
        public LoadMeasurementsGenericMachineSensorJob(ILocalization localization, IPopupManager popup,
            MeasurementsMapperGenericMachine measurementsMapper, FeatureFactorySmartSensorBase featureFactory)
            : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(LoadMeasurements.Parameter parameter, LoadMeasurements.ICallback callback = null)
        {
            // Reset before any device work, so data from an earlier run on this instance is never
            // reported for this run.
            _result = new LoadMeasurements.Result();

            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // The `&&` short-circuits, so the asynchronous asset check runs only when the
                    // parameter asks for a self-test. For example, with `SelfTestRequest` false,
                    // `selfTestRequired` is false and the asset is not consulted.
                    var selfTestRequired = Parameter.SelfTestRequest && await SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset);

                    // The current time is sent in milliseconds while the last measurement
                    // timestamp is in seconds. `IsNewSelfTest` is set to true on every request.
                    var request = new GenericMachineMeasurementsRequest
                    {
                        CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow(),
                        LastMeasurementUnixTimeSeconds = Parameter.LastMeasurementTimestamp,
                        IsSelfTestRequired = selfTestRequired,
                        IsNewSelfTest = true,
                        MeasurementOnDemand = parameter.MeasurementOnDemand
                    };

                    GenericMachineMeasurementsResponse measurements = await ReadMeasurementsAsync(request);

                    // A null response skips mapping and the `EndAsync(true)` call, so a successful
                    // end is reported only when measurements were read.
                    if (measurements != null)
                    {
                        // Mapping must happen before `EndAsync`, because `OnEnd` passes `_result`
                        // to the callback and would otherwise send empty data.
                        MapMeasurements(measurements);

                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // `Callback` may be null, in which case the end of the job is silently not reported.
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        protected override void OnStatusChanged(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnJobStatusChanged(status);
        }

        public override void OnBatteryRead(float batteryVoltage)
        {
            // Converts the raw battery voltage into a battery feature tied to the parameter's
            // asset before forwarding it.
            var batteryFeature = _featureFactory.BuildBatteryFeature(Parameter.Asset, batteryVoltage);

            Callback?.OnBatteryRead(batteryFeature);
        }

        public override void OnSelfTestComplete(SmartSensorSelfTest result)
        {
            // A null self-test result is dropped and no callback is made.
            if (result != null)
            {
                var feature = _featureFactory.BuildSelfTestFeature(Parameter.Asset, result);
                Callback?.OnSelfTestComplete(feature);
            }
        }

        public override void OnReadTrendOnDemandComplete(bool success)
        {
            // Only the success flag of the on-demand trend read is forwarded.
            Callback?.OnMeasurementOnDemandComplete(success);
        }

        private void MapMeasurements(GenericMachineMeasurementsResponse measurements)
        {
            // The mapper uses the asset from the parameter, and the firmware version is copied
            // straight from the response.
            _result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, measurements);
            _result.FirmwareVersion = measurements.FirmwareVersion;
        }
    }
}
