/*
 * Connects to a CoMo pump sensor, authenticates, and reads its measurements in a single request.
 * The reply is mapped into measurement data, nameplate and firmware version. The sensor may send
 * self-test results, on-demand trend completion and battery matrix data while the command runs.
 * Those arrive through listener overrides, are turned into feature requests and are forwarded to
 * the callback at once. The collected result is handed over only in OnEnd.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class LoadMeasurementsCoMoPumpJob : SdkJobCoMoPumpBase<Parameter, ICallback>, ISdkJob
    {
        private readonly MeasurementsMapperCoMoPump _measurementsMapper;
        private readonly NameplateMapperCoMoPump _nameplateMapper;
        private readonly FeatureFactoryCoMo _featureFactory;

        /// <summary>
        /// Holds the mapped output of one run; OnEnd hands it to the callback.
        /// </summary>
        private Result _result;

        public LoadMeasurementsCoMoPumpJob(
            ILocalization localization,
            IPopupManager popup,
            MeasurementsMapperCoMoPump measurementsMapper,
            NameplateMapperCoMoPump nameplateMapper,
            FeatureFactoryCoMo featureFactory
        ) : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
            _nameplateMapper = nameplateMapper;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Recreated on every run so data from an earlier run on this instance never reaches
            // the callback.
            _result = new Result();

            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // Asks the asset whether a self-test is due before the request is built,
                    // because the flag below depends on it.
                    bool isSelfTestRequired = await SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset);

                    CoMoMeasurementsRequest request = new CoMoMeasurementsRequest()
                    {
                        LastMeasurementUnixTimeSeconds = parameter.LastMeasurementTimestamp,
                        CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow(),
                        MeasurementOnDemand = parameter.MeasurementOnDemand,
                        IsSelfTestRequired = parameter.SelfTestRequest && isSelfTestRequired,
                        IsNewSelfTest = true
                    };

                    // The listener overrides below can fire during this await, before the
                    // measurements come back.
                    CoMoPumpMeasurementsResponse measurements = await ReadMeasurementsAsync(request);

                    // A null reply skips mapping and EndAsync(true), so the successful end is
                    // reported only when data was received.
                    if (measurements != null)
                    {
                        MapMeasurements(measurements);

                        // Mapping happens before this call so that OnEnd, which reads _result,
                        // sees the filled result.
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        protected override void OnStatusChanged(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnJobStatusChanged(status);
        }

        public override void OnSelfTestComplete(CoMoSelfTest result)
        {
            if (result != null)
            {
                // Self-test results are turned into a feature request for the asset and forwarded
                // at once, not stored in _result.
                SensorFeatureRequest feature = _featureFactory.BuildSelfTestFeature(Parameter.Asset, result);
                Callback?.OnSelfTestComplete(feature);
            }
        }

        public override void OnReadTrendOnDemandComplete(bool success)
        {
            Callback?.OnMeasurementOnDemandComplete(success);
        }

        public override void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix result)
        {
            if (result != null)
            {
                SensorFeatureRequest feature = _featureFactory.BuildBatteryMatrixFeature(Parameter.Asset, result);
                Callback?.OnBatteryMatrixRead(feature);
            }
        }

        private void MapMeasurements(CoMoPumpMeasurementsResponse measurements)
        {
            _result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, measurements);
            // The nameplate is mapped from the same measurements reply, so no separate nameplate
            // read is needed.
            _result.Nameplate = _nameplateMapper.Map(measurements.Nameplate);
            _result.FirmwareVersion = measurements.FirmwareVersion;
        }
    }
}
