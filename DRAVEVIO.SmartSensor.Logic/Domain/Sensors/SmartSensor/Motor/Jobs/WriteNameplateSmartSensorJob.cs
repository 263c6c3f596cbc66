/*
 * Motor job that maps a nameplate model to the SDK type and writes it to the sensor after
 * beginning and authenticating the session. Success or failure is reported only through OnJobEnd.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs
{
    public class WriteNameplateSmartSensorJob : SdkJobSmartSensorMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperSmartSensor _nameplateMapper;

        public WriteNameplateSmartSensorJob(ILocalization localization,
            IPopupManager popup,
            NameplateMapperSmartSensor nameplateMapper) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (!await BeginAsync(parameter.SensorInfo.DeviceID)) return;

            if (!await AuthenticateAsync()) return;

            SmartSensorNameplate sensorNameplate = _nameplateMapper.Map(parameter.Nameplate);
            // The if has no braces, so the following EndAsync call is its body. The job ends from
            // here only when the write returns true.
            if(await WriteNameplateAsync(sensorNameplate))

            await EndAsync();
        }

        /// <summary>
        /// Only the success flag and message are reported. No nameplate data is returned.
        /// </summary>
        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
