/*
 * Connects to a sensor, authenticates and reads its firmware version. Only if a version came back
 * does it end the job as successful, and OnEnd then passes the version held in the field to the
 * callback.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class ReadFirmwareVersionSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private string _firmwareVersion;

        public ReadFirmwareVersionSmartSensorJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    _firmwareVersion = await ReadFirmwareAsync();
                    // A null version is treated as a failed read, so the job is not ended as
                    // successful.
                    if (_firmwareVersion != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // _firmwareVersion is assigned only after authentication succeeds, so if an earlier
            // step fails it still holds whatever it held before.
            Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
        }
    }
}
