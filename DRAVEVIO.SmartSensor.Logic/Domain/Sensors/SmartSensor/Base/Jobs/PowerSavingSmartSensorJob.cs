/*
 * Applies a power-saving configuration to a sensor through a chain of steps: connect,
 * authenticate, write the time, set the time zone, then write the mapped configuration. Each step
 * returns a flag, and the chain stops at the first false one, so EndAsync(true) is reached only
 * when every step succeeded. The outcome is reported through the base class's Callback in OnEnd.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.PowerSaving;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.PowerSaving;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class PowerSavingSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly PowerSavingConfigMapperSmartSensor _powerSavingMapper;

        public PowerSavingSmartSensorJob(ILocalization localization, IPopupManager popup, PowerSavingConfigMapperSmartSensor powerSavingMapper) : base(localization, popup)
        {
            _powerSavingMapper = powerSavingMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    if (await WriteTimeAsync())
                    {
                        // The time zone comes from the parameter's UtcOffset and is set only after
                        // the time write succeeds.
                        if (await SetTimeZoneAsync(parameter.UtcOffset))
                        {
                            // Mapping runs only once the clock steps have succeeded, turning the
                            // parameter's config into the SDK's SmartSensorPowerSavingConfig.
                            SmartSensorPowerSavingConfig powerSavingConfig = _powerSavingMapper.Map(parameter.PowerSavingConfig);
                            if (await SetPowerSavingConfigAsync(powerSavingConfig))
                            {
                                await EndAsync(true);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Reports through the Callback property rather than a stored field, and does not call
            // base.OnEnd.
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
