using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Jobs
{
    /// <summary>
    /// The pump sensor encodes its nameplate per firmware version, so the version is read before the nameplate is written.
    /// </summary>
    public class WriteNameplatePumpSensorJob : SdkJobPumpSensorBase<WriteNameplate.Parameter, WriteNameplate.ICallback>, WriteNameplate.ISdkJob
    {
        private readonly NameplateMapperPumpSensor _nameplateMapper;

        public WriteNameplatePumpSensorJob(ILocalization localization, IPopupManager popup, NameplateMapperPumpSensor nameplateMapper) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(WriteNameplate.Parameter parameter, WriteNameplate.ICallback callback = null)
        {
            // The && short-circuits, so authentication is only tried after the connection has
            // begun.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync())
            {
                var firmwareVersion = await ReadFirmwareAsync();
                // An empty version ends the run without EndAsync(true), so the job does not report
                // success.
                if (!string.IsNullOrEmpty(firmwareVersion))
                {
                    // The request carries the version just read from the sensor, not one stored on
                    // the asset.
                    var request = new PumpSensorNameplateWriteRequest { FirmwareVersion = firmwareVersion, NameplateModel = _nameplateMapper.Map(parameter.Nameplate) };
                    if (await WriteNameplateAsync(request))
                        await EndAsync(true);
                }
            }
        }

        /// <summary>
        /// This job has no result, so only the success flag and the message reach the callback.
        /// </summary>
        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);
    }
}
