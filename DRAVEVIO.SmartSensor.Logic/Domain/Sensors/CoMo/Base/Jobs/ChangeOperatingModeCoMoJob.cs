/*
 * Sets a sensor's operating mode. The job connects by device ID, authenticates, translates the
 * app's mode into the SDK's mode and sends it, then calls EndAsync(true) only if each step
 * returned true. Status text and the final outcome go straight to the inherited Callback, without
 * calling the base handlers.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System.Threading.Tasks;
using CoMoOperatingMode = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models.CoMoOperatingMode;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ChangeOperatingModeCoMoJob : SdkJobCoMoBase<Parameter, ICallback> , ISdkJob
    {
        public ChangeOperatingModeCoMoJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup) { }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            var isSuccessful = await BeginAsync(parameter.SensorInfo.DeviceID);

            if (isSuccessful)
            {
                isSuccessful = await AuthenticateAsync();
                if (isSuccessful)
                {
                    var mode = ToCoMoOperatingMode(parameter.OperatingMode);
                    isSuccessful = await ChangeOperatingModeAsync(mode);
                    if (isSuccessful)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the four supported modes one to one by name. Any other value throws
        /// NotSupportedException from ExecuteJobAsync, after connection and authentication have
        /// already happened.
        /// </summary>
        private CoMoOperatingMode ToCoMoOperatingMode(OperatingMode operatingMode)
        {
            switch (operatingMode)
            {
                case OperatingMode.Vibration:
                    return CoMoOperatingMode.Vibration;

                case OperatingMode.AlarmVibration:
                    return CoMoOperatingMode.AlarmVibration;

                case OperatingMode.Temperature:
                    return CoMoOperatingMode.Temperature;

                case OperatingMode.AlarmTemperature:
                    return CoMoOperatingMode.AlarmTemperature;

                default:
                    throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Only the status string reaches the callback; the device argument is dropped.
        /// </summary>
        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful,
            string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

    }
}
