/*
 * Factory-resets a sensor. Any other reset type is rejected with NotSupportedException before
 * connecting. The job then connects, authenticates and sends a factory reset with the flag from
 * GetFactoryResetFlag, calling EndAsync(true) on success. OnEnd reports only to the callback
 * captured at the start, without calling base.OnEnd.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ResetSensorDataCoMoJob : SdkJobCoMoBase<Parameter, ICallback> , ISdkJob
    {
        private ICallback _callback;

        public ResetSensorDataCoMoJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup) { }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Checked before BeginAsync, so an unsupported reset type never opens a connection.
            if (parameter.ResetType != ResetType.FactoryReset)
            {
                throw new NotSupportedException();
            }

            _callback = callback;
            var isSuccessful = await BeginAsync(parameter.SensorInfo.DeviceID);

            if (isSuccessful)
            {
                isSuccessful = await AuthenticateAsync();
                if (isSuccessful)
                {
                    isSuccessful = await FactoryResetAsync(GetFactoryResetFlag());

                    if (isSuccessful)
                        await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful,
            string message)
        {
            _callback?.OnJobEnd(isSuccessful, message);
        }

        /// <summary>
        /// Only FactoryReset can be supported, and only when the sensor type's features for this
        /// firmware include EnableResetSensor. Every other reset type returns false.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, ResetType resetType, string firmwareVersion)
        {
            if (resetType == ResetType.FactoryReset)
            {
                return await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "EnableResetSensor");
            }

            return false;
        }

        /// <summary>
        /// Virtual so a derived job can request a narrower reset; this class asks for All.
        /// </summary>
        protected virtual CoMoFactoryResetFlag GetFactoryResetFlag()
        {
            return CoMoFactoryResetFlag.All;
        }
    }
}
