/*
 * Reads measurements from a SmartHMI device and returns them through the callback. The flow is
 * shorter than the SALT jobs: after BeginAsync it reads measurements directly, with no
 * authentication or self-test. Only MeasurementData is set on the result, so FirmwareVersion stays
 * at its default. OnEnd passes the shared _result to the callback on success and failure alike.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartHMI.Jobs
{
    public class LoadMeasurementsSmartHMIJob : SdkJobSmartHMIBase<Parameter, ICallback>, ISdkJob
    {
        private readonly MeasurementsMapperSmartHMISensor _measurementMapper;
        /// <summary>
        /// Recreated at the start of each run and reported by OnEnd.
        /// </summary>
        private Result _result;
        public LoadMeasurementsSmartHMIJob(ILocalization localization, IPopupManager popup, MeasurementsMapperSmartHMISensor measurementsMapper) : base(localization, popup)
        {
            _measurementMapper = measurementsMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();
            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                SmartHMIMeasurementsResponse measurements = await ReadMeasurementsAsync();
                // A null response skips the successful end, leaving MeasurementData unset.
                if (measurements != null)
                {
                    _result.MeasurementData = _measurementMapper.Map(parameter.Asset, measurements);
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // With no callback set, the outcome is not reported anywhere.
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnJobStatusChanged(status);
        }
    }
}
