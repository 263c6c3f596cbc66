/*
 * Writes WirelessHART settings to a CoMo OG sensor. The job connects and authenticates, maps the
 * caller's sensor features into the OG settings model and writes them with the inherited helper.
 * It ends successfully only when the write reports true.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.WirelessHart;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteWirelessHartSettings;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public class WriteWHSettingsCoMoOGJob : SdkJobCoMoOGBase<Parameter, ICallback>, ISdkJob
    {
        private readonly WHSettingsMapperCoMoOG _wHSettingsMapper;

        public WriteWHSettingsCoMoOGJob(
            ILocalization localization,
            IPopupManager popup,
            WHSettingsMapperCoMoOG wHSettingsMapper
        ) : base(localization, popup)
        {
            _wHSettingsMapper = wHSettingsMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // The features are mapped only after authentication succeeds, so a failed
                    // connection never calls the mapper.
                    CoMoOGWirelessHartSettings sensorWHSettings = _wHSettingsMapper.Map(parameter.WHSensorFeatures);
                    // A false result skips EndAsync(true), so no successful end is reported.
                    if (await WriteWirelessHartSettingsAsync(sensorWHSettings))
                        await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Only the success flag and message go back, with no result object.
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
