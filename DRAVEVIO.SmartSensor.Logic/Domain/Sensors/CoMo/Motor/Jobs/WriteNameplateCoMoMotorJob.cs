/*
 * Writes an app nameplate to a CoMo motor sensor. After connecting and authenticating, it maps the
 * nameplate into the sensor model, sends it, and ends the job as successful only if the write
 * succeeds. The callback receives the outcome and message but no result data.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class WriteNameplateCoMoMotorJob : SdkJobCoMoMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperCoMoMotor _nameplateMapper;

        public WriteNameplateCoMoMotorJob(ILocalization localization, IPopupManager popup, NameplateMapperCoMoMotor nameplateMapper)
           : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // Mapping happens only after authentication, so a failed connection never
                    // reaches the mapper.
                    CoMoMotorNameplate sensorNameplate = _nameplateMapper.Map(parameter.Nameplate);

                    // A false write result means the job does not end itself as successful.
                    if (await WriteNameplateAsync(sensorNameplate))
                        await EndAsync(true);
                }
            }
        }

        #region Listener overrides

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // There is no result object here; only the outcome and message are forwarded.
            Callback?.OnJobEnd(isSuccessful, message);
        }

        #endregion
    }
}
