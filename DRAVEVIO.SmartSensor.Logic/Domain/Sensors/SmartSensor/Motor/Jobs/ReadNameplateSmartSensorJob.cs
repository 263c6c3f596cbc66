/*
 * Reads the identity of a motor smart sensor in a fixed order: begin, authenticate, write time,
 * read firmware, then read nameplate. Each step runs only if the one before succeeded. Firmware
 * and the mapped nameplate are collected in `_result`. OnEnd reports them together with
 * `_noNameplateSet`, a flag raised through the OnNoNameplateSet hook.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs
{
    public class ReadNameplateSmartSensorJob : SdkJobSmartSensorMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperSmartSensor _nameplateMapper;
        private Result _result;
        /// <summary>
        /// Starts false and is set to true only by OnNoNameplateSet.
        /// </summary>
        private bool _noNameplateSet;

        public ReadNameplateSmartSensorJob(ILocalization localization, IPopupManager popup, NameplateMapperSmartSensor nameplateMapper) : base(localization, popup)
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
                            var sensorNameplate = await ReadNameplateAsync();

                            // A null nameplate skips mapping and `EndAsync(true)`.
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

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, _noNameplateSet, message, _result);
        }

        /// <summary>
        /// Only the fact is kept; the nameplate passed in is ignored.
        /// </summary>
        public override void OnNoNameplateSet(SmartSensorNameplate nameplate)
        {
            _noNameplateSet = true;
        }
    }
}
