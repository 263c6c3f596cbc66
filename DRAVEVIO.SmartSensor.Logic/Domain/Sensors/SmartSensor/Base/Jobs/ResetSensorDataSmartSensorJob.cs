/*
 * Performs a factory reset on a sensor by connecting, authenticating and resetting, and ends as
 * successful only if all three steps succeed. Factory reset is the only reset type handled:
 * ExecuteJobAsync throws for any other type. IsSupportedAsync returns false for other types and
 * otherwise checks a firmware feature flag.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class ResetSensorDataSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public ResetSensorDataSmartSensorJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // The type check runs before the callback is stored or the sensor is contacted, so an
            // unsupported type raises NotSupportedException without touching the device.
            if (parameter.ResetType != ResetType.FactoryReset)
                throw new NotSupportedException();

            // Kept in a field because OnEnd has no callback argument.
            _callback = callback;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    if (await FactoryResetAsync())
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            _callback?.OnJobEnd(isSuccessful, message);
        }

        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, ResetType resetType, string firmwareVersion)
        {
            // Mirrors the guard in ExecuteJobAsync, so callers can check before running the job.
            if (resetType != ResetType.FactoryReset)
                return false;

            // Support depends on the sensor type and firmware version having the EnableResetSensor
            // feature.
            return await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "EnableResetSensor");
        }
    }
}
