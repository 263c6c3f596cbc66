/*
 * Reads calibrated data from a motor smart sensor after begin and authenticate. The data is mapped
 * into `_result`, and OnEnd passes that to the callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CalibratedData;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadCalibratedData;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs
{
    public class ReadCalibratedDataSmartSensorJob : SdkJobSmartSensorMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorCalibratedDataMapperSmartSensor _calibratedDataMapper;
        private Result _result;

        public ReadCalibratedDataSmartSensorJob(ILocalization localization, IPopupManager popup, SensorCalibratedDataMapperSmartSensor calibratedDataMapper) : base(localization, popup)
        {
            _calibratedDataMapper = calibratedDataMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Reset on each run, so a failed read leaves CalibratedData unset instead of carrying
            // over an earlier value.
            _result = new Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var calibratedData = await ReadCalibratedDataAsync();

                    // A null read skips mapping and `EndAsync(true)`.
                    if (calibratedData != null)
                    {
                        _result.CalibratedData = _calibratedDataMapper.Map(calibratedData);

                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The message comes before the result in this callback.
            Callback?.OnEnd(isSuccessful, message, _result);
        }
    }
}
