/*
 * Reads a sensor's configuration for an asset and lets the user edit it in a measurement-interval
 * popup. The config is written back only if the popup marked it as modified, and after that the
 * user is asked whether to load measurements. ExecuteAsync only starts the read. The popup, the
 * write and the final dialog all follow from the read and write callbacks, which share _parameters
 * and _sensorConfig. ExecuteAsync must therefore run before any of them. Stop halts both sensor
 * use cases.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Implements both sensor callback interfaces so it can pass itself to the read and write use
    /// cases and receive their results as callbacks.
    /// </summary>
    public class SetMeasurementIntervalUseCase : IUseCase<SetMeasurementIntervalUseCase.Parameter, SetMeasurementIntervalUseCase.ICallback>,
        ReadSensorConfigUseCase.ICallback, WriteSensorConfigUseCase.ICallback
    {
        public interface ICallback
        {
            /// <summary>
            /// Receives true when the user chooses the Load option in the final dialog and false
            /// when they skip.
            /// </summary>
            void OnSetMeasurementIntervalSuccess(bool isLoadMeasurementsRequested);
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;
        private Parameter _parameters;
        private ICallback _callback;

        /// <summary>
        /// Filled by OnReadConfigSuccess and handed to both the popup and the write, so edits the
        /// popup makes on this object are what gets written.
        /// </summary>
        private SensorConfigData _sensorConfig;

        public SetMeasurementIntervalUseCase(IPopupManager popup, ILocalization localization, ReadSensorConfigUseCase readSensorConfigUseCase, WriteSensorConfigUseCase writeSensorConfigUseCase)
        {
            _popup = popup;
            _localization = localization;
            _readSensorConfigUseCase = readSensorConfigUseCase;
            _writeSensorConfigUseCase = writeSensorConfigUseCase;
        }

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

        #region ReadSensorConfig
        private async Task ReadConfigFromSensorAsync()
        {
            // AutoConnectionClose is false here and in the write; the Cancel, unchanged OK and
            // Skip paths all end in Stop.
            await _readSensorConfigUseCase.ExecuteAsync(new ReadSensorConfigUseCase.Parameter() { Asset = _parameters.Asset, AutoConnectionClose = false }, this);
        }
        /// <summary>
        /// Declared async void because the interface member returns void, so nothing awaits the
        /// popup that follows.
        /// </summary>
        async void ReadSensorConfigUseCase.ICallback.OnReadConfigSuccess(Result result)
        {
            _sensorConfig = result.SensorConfig;
            await ShowSetMeasurementIntervalPopupAsync();
        }
        /// <summary>
        /// Read failure and progress are ignored: no popup appears and the caller's callback never
        /// fires.
        /// </summary>
        void ReadSensorConfigUseCase.ICallback.OnReadConfigFail(string message) { }
        void ReadSensorConfigUseCase.ICallback.OnCommandProgress(string status) { }
        #endregion

        #region SetMeasurementInterval
        private async Task ShowSetMeasurementIntervalPopupAsync()
        {
            // Cleared before the popup so that a true value afterwards reflects a change made in
            // this popup, which decides whether a write happens.
            _sensorConfig.IsModifiedFlag = false;
            await _popup.ShowSetMeasurementIntervalPopupAsync(_sensorConfig, async (result) =>
            {
                // For example, OK with no change calls Stop with no write and no success callback,
                // and Cancel does the same.
                if (result == DialogResult.Ok)
                {
                    if (_sensorConfig.IsModifiedFlag)
                        await WriteConfigToSensorAsync();
                    else
                        Stop();
                }
                else
                {
                    Stop();
                }
            });
        }
        private async Task WriteConfigToSensorAsync()
        {
            await _writeSensorConfigUseCase.ExecuteAsync(new WriteSensorConfigUseCase.Parameter() { Asset = _parameters.Asset, SensorConfig = _sensorConfig, AutoConnectionClose = false }, this);
        }
        /// <summary>
        /// Runs only on a successful write; OnWriteConfigFail does nothing, so a failed write never
        /// reaches the caller.
        /// </summary>
        public void OnWriteConfigSuccess(Common.DataModels.Requests.SensorFeatureRequest configFeature)
        {
            // Notify {successful setting of measurement interval} to the home page
            DispatchSuccess();
        }
        public void OnWriteConfigFail(string message)
        {
        }
        public void OnCommandProgress(string status)
        {
        }
        private async void DispatchSuccess()
        {
            // Clears the communicating flag and rebuilds the asset's status, with null as the
            // second argument, before the dialog appears.
            _parameters.Asset.IsCommunicating = false;
            _parameters.Asset.MeasurementStatus = Utils.AssetUtils.BuildAssetStatus(_parameters.Asset, null); ;

            await _popup.ShowMessageAsync(_localization.GetString("Text_LoadMeasurement"), _localization.GetString("Text_WriteConfigSuccess"),
            			_localization.GetString("Button_Skip"), _localization.GetString("Text_Load"),
                        (dialogResult) =>
                        {
                            // An Ok result counts as choosing Load; only the skip path calls Stop
                            // here.
                            var dialogLoadMeasurement = dialogResult == DialogResult.Ok;
                            _callback?.OnSetMeasurementIntervalSuccess(dialogLoadMeasurement);
                            if (!dialogLoadMeasurement) Stop();
                        }, dismissable: false);
        }
        #endregion
    }
}
