/*
 * Connects to a CoMo motor sensor, reads its stored measurements, and maps them into app models
 * together with the nameplate and firmware version. ExecuteJobAsync runs its steps in order and
 * stops at the first that fails: begin the session, authenticate, check whether a self-test is
 * due, read, map, and end successfully. While the read runs, the listener overrides forward
 * battery, self-test, battery-matrix and on-demand events to the callback as they arrive. OnEnd
 * hands over the collected result.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class LoadMeasurementsCoMoMotorJob : SdkJobCoMoMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly MeasurementsMapperCoMoMotor _measurementsMapper;
        private readonly NameplateMapperCoMoMotor _nameplateMapper;
        private readonly FeatureFactoryCoMo _featureFactory;

        /// <summary>
        /// Recreated at the start of every run and filled only by MapMeasurements, so a run that
        /// stops before mapping leaves it without data.
        /// </summary>
        private Result _result;

        public LoadMeasurementsCoMoMotorJob(ILocalization localization, IPopupManager popup,
                                            MeasurementsMapperCoMoMotor measurementsMapper, NameplateMapperCoMoMotor nameplateMapper,
                                            FeatureFactoryCoMo featureFactory)
            : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
            _nameplateMapper = nameplateMapper;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();

            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // Asks, from the stored asset, whether the sensor is due a self-test.
                    bool isSelfTestRequired = await SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset);

                    // The sensor runs a self-test only when the caller asked for one and the asset
                    // check says one is due. The last measurement time is given in seconds and the
                    // current time in milliseconds, as the field names require.
                    CoMoMeasurementsRequest request = new CoMoMeasurementsRequest
                    {
                        LastMeasurementUnixTimeSeconds = parameter.LastMeasurementTimestamp,
                        CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow(),
                        MeasurementOnDemand = parameter.MeasurementOnDemand,
                        IsSelfTestRequired = parameter.SelfTestRequest && isSelfTestRequired,
                        IsNewSelfTest = true
                    };

                    var measurements = await ReadMeasurementsAsync(request);
                    // A null response means no data arrived, and the job then does not end itself
                    // as successful.
                    if (measurements != null)
                    {
                        // Mapping comes before EndAsync so that _result, which OnEnd passes on, is
                        // complete by the time the job is ended.
                        MapMeasurements(measurements);
                        await EndAsync(true);
                    }
                }
            }
        }

        #region Listener overrides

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
            SensorFeatureRequest batteryFeature = _featureFactory.BuildBatteryFeature(Parameter.Asset, batteryVoltage);
            Callback?.OnBatteryRead(batteryFeature);
        }

        /// <summary>
        /// A null self-test result is dropped, so the callback only receives a feature built from a
        /// real result.
        /// </summary>
        public override void OnSelfTestComplete(CoMoSelfTest result)
        {
            if (result != null)
            {
                SensorFeatureRequest selfTestFeature = _featureFactory.BuildSelfTestFeature(Parameter.Asset, result);
                Callback?.OnSelfTestComplete(selfTestFeature);
            }
        }

        public override void OnReadTrendOnDemandComplete(bool success)
        {
            Callback?.OnMeasurementOnDemandComplete(success);
        }

        public override void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix)
        {
            // The same null guard applies here: no feature is built or forwarded without a matrix.
            if (batteryMonitoringMatrix != null)
            {
                SensorFeatureRequest batteryMonitoringMatrixFeature = _featureFactory.BuildBatteryMatrixFeature(Parameter.Asset, batteryMonitoringMatrix);
                Callback?.OnBatteryMatrixRead(batteryMonitoringMatrixFeature);
            }
        }

        #endregion

        private void MapMeasurements(CoMoMotorMeasurementsResponse measurements)
        {
            // Measurement mapping uses the asset for context, while the nameplate and firmware
            // version come straight from the same response.
            _result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, measurements);
            _result.Nameplate = _nameplateMapper.Map(measurements.Nameplate);
            _result.FirmwareVersion = measurements.FirmwareVersion;
        }
    }
}
