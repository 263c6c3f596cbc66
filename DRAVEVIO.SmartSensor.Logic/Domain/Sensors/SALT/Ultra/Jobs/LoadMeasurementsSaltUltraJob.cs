/*
 * Loads measurements from a SALT Ultra sensor and reports them through the job callback.
 * ExecuteJobAsync begins the session, authenticates, decides from the asset whether a self-test is
 * needed, and reads measurements; there is no clock-write step as in the Star variant. A non-null
 * response fills the shared _result with firmware version and mapped data and ends the job as
 * successful. OnEnd returns that _result to the callback, and self-test and status events are
 * forwarded as they arrive.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Ultra.Jobs
{
    public class LoadMeasurementsSaltUltraJob : SdkJobSaltUltraBase<Parameter, ICallback>, ISdkJob
    {
        private readonly MeasurementsMapperSalt _measurementsMapper;
        private readonly FeatureFactorySalt _featureFactory;
        /// <summary>
        /// Filled by ExecuteJobAsync and read by OnEnd; replaced with a new, empty Result at the
        /// start of every run.
        /// </summary>
        private Result _result;

        public LoadMeasurementsSaltUltraJob(
            ILocalization localization,
            IPopupManager popup,
            MeasurementsMapperSalt measurementsMapper,
            FeatureFactorySalt featureFactory) : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // This value is sent to the sensor in the request; a true value leads to a
                    // self-test that is reported via OnSelfTestRead.
                    bool isSelfTestRequired = await SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset);

                    SALTMeasurementsRequest request = new SALTMeasurementsRequest { IsSelfTestRequired = isSelfTestRequired };
                    SALTMeasurementsResponse response = await ReadMeasurementsAsync(request);

                    // Without a response the job is not ended here as successful, and _result
                    // keeps its empty fields.
                    if (response != null)
                    {
                        _result.FirmwareVersion = response.FirmwareVersion;
                        _result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, response);
                        await EndAsync(true);
                    }
                }
            }
        }

        public override void OnSelfTestRead(SALTSelfTest selfTest)
        {
            // Converts the raw self-test into a sensor feature for the asset; the callback
            // receives it before the job ends.
            var selfTestSensorFeature = _featureFactory.BuildSelfTestFeature(Parameter.Asset, selfTest);
            Callback?.OnSelfTestComplete(selfTestSensorFeature);
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnJobStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // The result object is passed on both success and failure, so its fields can be empty.
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
