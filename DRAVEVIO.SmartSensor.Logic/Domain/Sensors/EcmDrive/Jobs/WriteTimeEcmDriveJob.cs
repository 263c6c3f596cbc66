/*
 * Sets an ECM drive's clock. It connects to the sensor's device, writes a freshly built time
 * request, and ends successfully only when the write returns true. The outcome reaches the
 * caller's callback as a success flag and message.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Helpers;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Jobs
{
    public class WriteTimeEcmDriveJob : SdkJobEcmDriveBase<Parameter, ICallback>, ISdkJob
    {
        public WriteTimeEcmDriveJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                // Built after connecting, so the timestamp is taken right before the write rather
                // than at job start.
                var rtcRequest = EcmDriveHelpers.BuildTimeWriteRequest();

                if (await WriteRTCAsync(rtcRequest))
                {
                    await EndAsync(true);
                }
            }
        }

        /// <summary>
        /// Hook the base calls on end; it forwards the outcome to the callback when one is set.
        /// </summary>
        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
