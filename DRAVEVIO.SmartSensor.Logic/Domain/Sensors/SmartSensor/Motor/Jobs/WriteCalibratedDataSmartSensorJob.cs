/*
 * Motor job that sends a measured current to the sensor, maps the calibrated data the sensor
 * returns, and hands it to the callback when the job ends. The mapped result is kept in _result
 * between ExecuteJobAsync and OnEnd.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CalibratedData;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCalibratedData;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs
{
    public class WriteCalibratedDataSmartSensorJob : SdkJobSmartSensorMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorCalibratedDataMapperSmartSensor _calibratedDataMapper;

        /// <summary>
        /// Stays null unless the write returns data. OnEnd then passes null to the callback.
        /// </summary>
        private SensorCalibratedData _result;


        public WriteCalibratedDataSmartSensorJob(ILocalization localization,
            IPopupManager popup,
            SensorCalibratedDataMapperSmartSensor calibratedDataMapper) : base(localization, popup)
        {
            _calibratedDataMapper = calibratedDataMapper;
        }


        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (!await BeginAsync(parameter.SensorInfo.DeviceID)) return;
            if (!await AuthenticateAsync()) return;

            // The current falls back to 0 when the null-conditional expression yields null.
            SmartSensorCalibratedData result = await WriteCalibratedDataAsync(parameter?.MeasuredCurrent ?? 0);

            // A null result leaves _result unset, and EndAsync is not called from here.
            if (result != null)
            {
                _result = _calibratedDataMapper.Map(result);
                await EndAsync();
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _result);
        }
    }
}
