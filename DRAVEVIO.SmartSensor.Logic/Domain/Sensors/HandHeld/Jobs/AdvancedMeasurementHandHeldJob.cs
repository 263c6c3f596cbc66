/*
 * Runs an advanced measurement on a handheld sensor. It opens the session with BeginAsync, reads
 * measurement event data through the base class's ReadMeasurementsAsync, and maps the
 * measurements. It then turns their raw data into a BSON-encoded request and ends the session as
 * successful. The result is kept in _result and handed to the callback in OnEnd, while state,
 * temperature and battery readings that arrive during the read are forwarded to the callback as
 * they come. GoNextState works on the request held in _request, so it only reaches a request
 * created by a run of ExecuteJobAsync.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs
{
    using System.IO;
    using System.Threading.Tasks;
    using Connectivity.SDK.Sensors.HandHeld.Models;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using static Contracts.Jobs.AdvancedMeasurement;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Bson;
    using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
    using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData;
    using ICallback = Contracts.Jobs.AdvancedMeasurement.ICallback;
    using ISdkJob = Contracts.Jobs.AdvancedMeasurement.ISdkJob;

    public class AdvancedMeasurementHandHeldJob :
      SdkJobHandHeldBase<Parameter, ICallback>,
      ISdkJob
    {
        private readonly MeasurementsMapperHandheld _measurementsMapper;
        private readonly RawDataFactoryBase _rawDataFactory;
        /// <summary>
        /// Replaced at the start of each run, so data from an earlier run is not reported again.
        /// </summary>
        private Result _result;
        private HandHeldMeasurementRequest _request;

        public AdvancedMeasurementHandHeldJob(
            ILocalization localization,
            IPopupManager popup,
            MeasurementsMapperHandheld measurementsMapper,
            RawDataFactoryBase rawDataFactory) :
            base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
            _rawDataFactory = rawDataFactory;
        }

        /// <summary>
        /// Sets IsNextStateRequested on the request the running read was started with; _request is
        /// assigned only after BeginAsync succeeds in ExecuteJobAsync.
        /// </summary>
        public void GoNextState()
        {
            _request.IsNextStateRequested = true;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                _request = new HandHeldMeasurementRequest
                {
                    Type = HandHeldMeasurementRequestType.MeasurementEventData,
                    EnableContinuousTemperatureMeasurement = false
                };

                var measurements = await ReadMeasurementsAsync(_request);

                // A null read leaves the method here without calling EndAsync, so success is
                // reported only after both the measurement mapping and the raw-data request are
                // built.
                if (measurements != null)
                {
                    _result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, measurements);
                    _result.RawDataRequest = BuildRawDataRequest(measurements.RawData);

                    await EndAsync(true);
                }
            }
        }

        public override void OnStateRead(HandHeldSensorState state)
        {
            Callback?.OnStateRead(state);
        }

        public override void OnTemperatureRead(ObjectTemperature temperature)
        {
            Callback?.OnTemperatureRead(temperature);
        }

        public override void OnBatteryPercentageRead(byte batteryPercentage)
        {
            Callback?.OnBatteryPercentageRead(batteryPercentage);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        /// <summary>
        /// Serializes the raw data set in BSON form with Newtonsoft's default serializer and hands
        /// the bytes to the raw-data factory for the asset.
        /// </summary>
        private DRAVEVIO.SmartSensor.Common.DataModels.Requests.TimeBasedKPIRequest BuildRawDataRequest(HandHeldRawDataSetResponse rawData)
        {
            using (var memStream = new MemoryStream())
            using (BsonDataWriter bsonWriter = new BsonDataWriter(memStream))
            {
                var serializer = JsonSerializer.CreateDefault();
                serializer.Serialize(bsonWriter, rawData);

                // The stream's contents are copied out while the writer is still open, and that
                // byte array is the whole payload given to the factory.
                var bytes = memStream.ToArray();
                return _rawDataFactory.BuildRawDataValueRequest(Parameter.Asset, bytes);
            }
        }
    }
}
