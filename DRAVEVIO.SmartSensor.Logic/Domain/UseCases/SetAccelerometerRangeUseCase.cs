/*
 * Lets the user pick an accelerometer range for a sensor and writes the config back only when it
 * was changed. ExecuteAsync reads the sensor config; the read callback sets the asset's current
 * range on it and shows the range popup. An OK with changes starts a config write whose success
 * ends in DispatchSuccess. Read and write failures produce no callback, and cancelling the popup
 * stops both nested use cases.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Extensions;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class SetAccelerometerRangeUseCase :
        IUseCase<SetAccelerometerRangeUseCase.Parameter, SetAccelerometerRangeUseCase.ICallback>,
        ReadSensorConfigUseCase.ICallback,
        WriteSensorConfigUseCase.ICallback
    {
        // ============================== Data ==============================

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        public interface ICallback
        {
            void OnSetAccelerometerRangeSuccess();
        }


        // Services
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        // UseCases
        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;

        // Other
        private Parameter _parameters;
        private ICallback _callback;

        /// <summary>
        /// Carries the read result to the popup and then to the write; the popup receives this
        /// instance, and its modified flag is read afterwards.
        /// </summary>
        private Common.DataModels.Models.SensorConfigData _sensorConfig;

        // ============================== Constructor ==============================

        public SetAccelerometerRangeUseCase(
            IPopupManager popup,
            ILocalization localization,
            ReadSensorConfigUseCase readSensorConfigUseCase,
            WriteSensorConfigUseCase writeSensorConfigUseCase)
        {
            _popup = popup;
            _localization = localization;
            _readSensorConfigUseCase = readSensorConfigUseCase;
            _writeSensorConfigUseCase = writeSensorConfigUseCase;
        }

        // ============================== Methods ==============================

        public async Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            await ReadConfigFromSensorAsync();
        }

        public void Stop()
        {
            _readSensorConfigUseCase.Stop();
            _writeSensorConfigUseCase.Stop();
        }

        private async Task ReadConfigFromSensorAsync()
        {
            // The result arrives through OnReadConfigSuccess, which goes on to the popup.
            // OnReadConfigFail is empty, so a failed read ends the use case with no notice to
            // _callback.
            await _readSensorConfigUseCase.ExecuteAsync(new ReadSensorConfigUseCase.Parameter
            {
                Asset = _parameters.Asset,
                AutoConnectionClose = false
            }, this);
        }

        async void ReadSensorConfigUseCase.ICallback.OnReadConfigSuccess(ReadConfig.Result result)
        {
            _sensorConfig = result.SensorConfig;
            await ShowSetAccelerometerRangePopupAsync();
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigFail(string message)
        {
        }

        void ReadSensorConfigUseCase.ICallback.OnCommandProgress(string status)
        {
        }

        private async Task ShowSetAccelerometerRangePopupAsync()
        {
            // IsModifiedFlag is reset before the popup opens, so only edits made there count as
            // changes when OK is pressed.
            _sensorConfig.IsAddingAutoRangeFeatureAllowed = true;
            _sensorConfig.IsModifiedFlag = false;

            SetRecentOrDefaultRangeValue();

            await _popup.ShowSetAccelerometerRangePopupAsync(_sensorConfig, async (result) => {
                if (result == DialogResult.Ok)
                {
                    // only if something has changed
                    if (_sensorConfig.IsModifiedFlag) await WriteConfigToSensorAsync();
                    else DispatchSuccess();
                }
                else
                {
                    // Cancelling stops the read and write use cases, and _callback is not called.
                    Stop();
                }
            });
        }

        private void SetRecentOrDefaultRangeValue()
        {
            // Fills the popup with the range stored on the asset, replacing the range read from
            // the sensor.
            _sensorConfig.Range = _parameters.Asset.GetAccelerometerRange();
        }

        private async Task WriteConfigToSensorAsync()
        {
            await _writeSensorConfigUseCase.ExecuteAsync(new WriteSensorConfigUseCase.Parameter
            {
                Asset = _parameters.Asset,
                SensorConfig = _sensorConfig
            }, this);
        }

        /// <summary>
        /// Public method that implicitly implements WriteSensorConfigUseCase.ICallback; a
        /// successful write ends the same way as an OK with no changes.
        /// </summary>
        public void OnWriteConfigSuccess(Common.DataModels.Requests.SensorFeatureRequest configFeature)
        {
            DispatchSuccess();
        }

        /// <summary>
        /// Write failure is ignored, so _callback never hears of it.
        /// </summary>
        public void OnWriteConfigFail(string message)
        {
        }

        /// <summary>
        /// ReadSensorConfigUseCase.ICallback.OnCommandProgress is implemented explicitly, so this
        /// public method receives only write progress, which is ignored.
        /// </summary>
        public void OnCommandProgress(string status)
        {
        }

        private async void DispatchSuccess()
        {
            // Marks the asset as no longer communicating and rebuilds its status from the updated
            // asset before confirming to the user.
            _parameters.Asset.IsCommunicating = false;
            _parameters.Asset.MeasurementStatus = AssetUtils.BuildAssetStatus(_parameters.Asset);

            await _popup.ShowMessageAndAutoHideAsync(
                title: null,
                message: _localization.GetString("Text_SetAccelerometerRangeSuccess"),
                onClosed: null,
                autoClosingTimeout: null);

            // The callback runs only after the auto-hide message call has completed.
            _callback?.OnSetAccelerometerRangeSuccess();
        }
    }
}
