/*
 * Writes an app-side sensor configuration to an Edwin sensor. After the connection opens and
 * authentication succeeds, the configuration is mapped to Edwin settings and written, and a
 * successful write ends the job. The parameter is kept so that OnEnd can return the requested
 * configuration to the callback along with the outcome. IsSupportedAsync checks the firmware
 * feature before the job is used.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;
using ICallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ICallback;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    /// <summary>
    /// Job for writing the configuration of a SmartSensor
    /// </summary>
    /// <seealso cref="ISdkJob, SdkJobEdwinBase" />
    /// <seealso cref="Contracts.Jobs.ISdkJob" />
    public class WriteConfigEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        #region Private Properties

        private readonly SensorConfigMapperEdwin _configMapper;
        /// <summary>
        /// Stored at the start of each run for OnEnd, which reads its SensorConfig, so it must be
        /// set before the job can end.
        /// </summary>
        private Parameter _parameter;

        #endregion

        #region Constructor

        public WriteConfigEdwinJob
        (ILocalization localization, IPopupManager popup, SensorConfigMapperEdwin configMapper)
            : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        #endregion

        #region Protected Methods

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;

            if (!await BeginAsync(parameter.SensorInfo.DeviceID)) return;

            var success = await AuthenticateAsync();
            if (success)
            {
                // The mapper converts the parameter's configuration into the settings format that
                // the write command takes.
                var sensorConfig = _configMapper.Map(parameter?.SensorConfig);
                var result = await WriteSettingsAsync(sensorConfig);
                // Only a successful write ends the job here. A failed authentication or write
                // returns without calling EndAsync from this method.
                if (result)
                {
                    await EndAsync(true);
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Returns the configuration as it was requested, not the mapped settings, whether or
            // not the write succeeded.
            Callback?.OnEnd(isSuccessful, message, _parameter.SensorConfig);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The check depends only on the sensor type and the firmware feature flag, not on the
        /// configuration being written.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "EnableWriteSensorConfig");
        }
        #endregion
    }
}
