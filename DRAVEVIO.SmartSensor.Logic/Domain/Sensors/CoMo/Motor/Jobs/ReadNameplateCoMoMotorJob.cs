/*
 * Reads the nameplate of a CoMo motor sensor. After connecting and authenticating, it writes the
 * current time to the sensor, reads the firmware version and then the nameplate, stopping at the
 * first step that fails. OnEnd passes the mapped nameplate and firmware version to the callback,
 * along with whether the sensor reported that no nameplate is set.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class ReadNameplateCoMoMotorJob : SdkJobCoMoMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperCoMoMotor _nameplateMapper;

        private Result _result;
        /// <summary>
        /// Set by the listener when the sensor reports that no nameplate is stored during the read.
        /// OnEnd forwards it beside the success flag.
        /// </summary>
        private bool _noNameplateSet;

        public ReadNameplateCoMoMotorJob(ILocalization localization, IPopupManager popup, NameplateMapperCoMoMotor nameplateMapper)
            : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();
            
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    if (await WriteTimeAsync())
                    {
                        _result.FirmwareVersion = await ReadFirmwareAsync();
                        // A null or empty firmware version stops the job before the nameplate is
                        // read.
                        if (!string.IsNullOrEmpty(_result.FirmwareVersion))
                        {
                            CoMoMotorNameplate sensorNameplate = await ReadNameplateAsync();

                            // The job ends as successful only when it has a nameplate to map.
                            if (sensorNameplate != null)
                            {
                                _result.Nameplate = _nameplateMapper.Map(sensorNameplate);
                                await EndAsync(true);
                            }
                        }
                    }
                }
            }
        }

        #region Listener overrides

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, _noNameplateSet, message, _result);
        }

        /// <summary>
        /// Only the fact is recorded; the nameplate argument is not kept.
        /// </summary>
        public override void OnNoNameplateSet(CoMoMotorNameplate nameplate)
        {
            _noNameplateSet = true;
        }

        #endregion
    }
}
