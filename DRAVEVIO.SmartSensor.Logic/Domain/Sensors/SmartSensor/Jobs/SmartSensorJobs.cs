using System.Globalization;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
    /// <summary>
    /// Connects, authenticates and writes the current time to the sensor.
    /// </summary>
    public class WriteTimeSmartSensorJob : SdkJobSmartSensorBase<WriteTime.Parameter, WriteTime.ICallback>, WriteTime.ISdkJob
    {
        public WriteTimeSmartSensorJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(WriteTime.Parameter parameter, WriteTime.ICallback callback = null)
        {
            // Each step runs only if the previous one returned true.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync() && await WriteTimeAsync())
                await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);
    }

    public class WritePasswordSmartSensorJob : SdkJobSmartSensorBase<WritePassword.Parameter, WritePassword.ICallback>, WritePassword.ISdkJob
    {
        public WritePasswordSmartSensorJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(WritePassword.Parameter parameter, WritePassword.ICallback callback = null)
        {
            // Parsed before connecting; the cast to short wraps values outside -32768 to 32767, so
            // 70000 becomes 4464.
            var request = new AuthenticateResetRequest
            {
                OldPassword = (short)ParseUtils.ParseInt(parameter.OldPassword, NumberStyles.Any),
                NewPassword = (short)ParseUtils.ParseInt(parameter.NewPassword, NumberStyles.Any)
            };

            // Authenticates with the old password before asking the sensor to replace it; any
            // false step skips the rest.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync(parameter.OldPassword) && await AuthenticateResetAsync(request))
                await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);
    }
}
