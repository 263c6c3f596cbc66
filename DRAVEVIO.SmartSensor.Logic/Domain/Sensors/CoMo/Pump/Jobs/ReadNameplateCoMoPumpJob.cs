/*
 * Reads the nameplate from a CoMo pump sensor. The steps run in a fixed order: connect,
 * authenticate, write the current time, read the firmware version, then read the nameplate for
 * that firmware. Any step that fails or returns nothing stops the chain before EndAsync(true).
 * OnEnd reports the success flag, the result and a flag that the sensor has no nameplate set.
 */
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class ReadNameplateCoMoPumpJob : SdkJobCoMoPumpBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperCoMoPump _nameplateMapper;

        private Result _result;
        /// <summary>
        /// Set only by the OnNoNameplateSet listener event while the nameplate command runs, and
        /// passed to the callback in OnEnd.
        /// </summary>
        private bool _noNameplateSet;

        public ReadNameplateCoMoPumpJob(
            ILocalization localization,
            IPopupManager popup,
            NameplateMapperCoMoPump nameplateMapper
        ) : base(localization, popup)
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
                    // The time is written before any read. If this write fails, neither the
                    // firmware nor the nameplate is read.
                    if (await WriteTimeAsync())
                    {
                        _result.FirmwareVersion = await ReadFirmwareAsync();

                        // The nameplate read request needs the firmware version, so a null or
                        // empty version ends the chain here.
                        if (!String.IsNullOrEmpty(_result.FirmwareVersion))
                        {
                            var readRequest = new CoMoPumpNameplateReadRequest()
                            {
                                FirmwareVersion = _result.FirmwareVersion
                            };

                            CoMoPumpNameplate sensorNameplate = await ReadNameplateAsync(readRequest);
                            if (sensorNameplate != null)
                            {
                                // The firmware version was already stored, so the result now holds
                                // both values before the successful end is reported.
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
            // The no-nameplate flag is reported even when isSuccessful is false.
            Callback?.OnEnd(isSuccessful, _noNameplateSet, message, _result);
        }

        public override void OnNoNameplateSet(CoMoPumpNameplate nameplate)
        {
            _noNameplateSet = true;
        }
    }
}
