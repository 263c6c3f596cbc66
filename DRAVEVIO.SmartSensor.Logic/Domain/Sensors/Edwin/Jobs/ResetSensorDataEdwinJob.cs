/*
 * Resets a sensor by reading its settings over the Edwin SDK, raising the Flags value according to
 * the requested reset type, and writing the settings back. ExecuteJobAsync runs begin,
 * authentication, read and write in that order and returns at the first step that fails. Only a
 * successful write ends the job here, and OnEnd passes the outcome to the callback captured at the
 * start. IsSupportedAsync lets callers check a reset type against the sensor firmware before
 * running the job.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    /// <summary>
    /// Job for Reset of a SmartSensor
    /// </summary>
    /// <seealso cref="ISdkJob, SdkJobEdwinBase" />
    /// <seealso cref="Contracts.Jobs.ISdkJob" />
    public class ResetSensorDataEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        #region Private Properties

        /// <summary>
        /// Callback captured by ExecuteJobAsync so that OnEnd can report to it. It stays null when
        /// none is passed, and then OnEnd reports nothing.
        /// </summary>
        private ICallback _callback;

        #endregion

        #region Constructor

        public ResetSensorDataEdwinJob
        (ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        #endregion

        #region Protected Methods

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _callback = callback;

            if (!await BeginAsync(parameter.SensorInfo.DeviceID)) return;
            if (!await AuthenticateAsync()) return;

            var sensorConfig = await ReadSettingsAsync();
            if (sensorConfig == null) return;

            // The step is added to the Flags value read from the sensor, e.g. 0 becomes 1 for a
            // trend reset and 3 for a factory reset. Any other reset type writes the settings back
            // unchanged.
            if (parameter.ResetType == ResetType.TrendReset)
                sensorConfig.Flags += 1;
            else if (parameter.ResetType == ResetType.FactoryReset)
                sensorConfig.Flags += 3;

            var res = await WriteSettingsAsync(sensorConfig);
            // A failed write returns without calling EndAsync from this method.
            if (res)
            {
                await EndAsync(true);
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            _callback?.OnJobEnd(isSuccessful, message);
        }

        #endregion

        #region Public Methods
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, ResetType resetType, string firmwareVersion)
        {
            // A factory reset depends on the firmware feature check, a trend reset is always
            // supported, and every other type is not.
            return resetType switch
            {
                ResetType.FactoryReset => await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "EnableResetSensor"),
                _ => resetType == ResetType.TrendReset
            };
        }
        #endregion
    }
}
