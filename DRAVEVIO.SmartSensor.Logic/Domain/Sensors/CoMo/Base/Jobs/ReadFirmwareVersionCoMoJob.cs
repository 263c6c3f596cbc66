/*
 * Reads a sensor's firmware version. The job connects by device ID, authenticates, then reads the
 * version, and calls EndAsync(true) only when a non-null string came back. OnEnd passes the
 * outcome, message and stored version to the inherited Callback.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ReadFirmwareVersionCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private string _firmwareVersion;

        public ReadFirmwareVersionCoMoJob(ILocalization localization, IPopupManager popup) 
            : base(localization, popup)
        { }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            var isSuccessful = await BeginAsync(parameter.SensorInfo.DeviceID);
            if (isSuccessful)
            {
                isSuccessful = await AuthenticateAsync();
                if (isSuccessful)
                {
                    // Stored in a field because OnEnd, not this method, delivers the version. Null
                    // here means the read failed, and the job is not ended here.
                    _firmwareVersion = await ReadFirmwareAsync();
                    if (_firmwareVersion != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
        }
    }
}
