/*
 * Reads the firmware revision string from an Edwin sensor after connecting and authenticating, and
 * passes it to the callback when the job ends.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class ReadFirmwareVersionEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Holds the value read by ExecuteJobAsync until OnEnd reports it; on a new instance it
        /// stays null if the read is never reached.
        /// </summary>
        private string _firmwareVersion;

        public ReadFirmwareVersionEdwinJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                bool success = await AuthenticateAsync();

                if (success)
                {
                    _firmwareVersion = await ReadFirmwareRevisionAsync();
                    // Only null stops the job here; an empty string still counts as a successful
                    // read and ends with EndAsync(true).
                    if (_firmwareVersion != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
        }
    }
}
