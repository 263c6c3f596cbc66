/*
 * Reads the WirelessHART settings from a CoMo OG sensor and reports them as
 * WirelessHartSensorFeatures. ExecuteJobAsync begins a session on the parameter's device,
 * authenticates, reads the settings and maps them. EndAsync(true) is called only when both the
 * read and the mapping return non-null. OnEnd forwards whatever _result holds to the callback.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.WirelessHart;
using DRAVEVIO.SmartSensor.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public class ReadWHSettingsCoMoOGJob : SdkJobCoMoOGBase<
        ReadWirelessHartSettings.Parameter,
        ReadWirelessHartSettings.ICallback>,
        ReadWirelessHartSettings.ISdkJob
    {
        private readonly WHSettingsMapperCoMoOG _wHSettingsMapper;

        /// <summary>
        /// Holds the mapped settings between ExecuteJobAsync and OnEnd. It is null unless the
        /// current run got as far as a successful mapping.
        /// </summary>
        private WirelessHartSensorFeatures _result;

        public ReadWHSettingsCoMoOGJob(ILocalization localization, IPopupManager popup, WHSettingsMapperCoMoOG wHSettingsMapper)
            : base(localization, popup)
        {
            _wHSettingsMapper = wHSettingsMapper;
        }

        protected override async Task ExecuteJobAsync(ReadWirelessHartSettings.Parameter parameter, ReadWirelessHartSettings.ICallback callback = null)
        {
            // Cleared first so a job instance that runs again cannot report the previous run's
            // settings.
            _result = null;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var sensorWHSettings = await ReadWirelessHartSettingsAsync();

                    if (sensorWHSettings != null)
                    {
                        _result = _wHSettingsMapper.Map(sensorWHSettings, false);

                        if (_result != null)
                            await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
