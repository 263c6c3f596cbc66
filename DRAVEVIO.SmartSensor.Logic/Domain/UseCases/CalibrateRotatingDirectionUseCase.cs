using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// The user tells the direction the machine turns; an on-demand measurement gives the sensor's reference direction,
    /// from which the sensor's speed direction calibration feature is built and posted.
    /// </summary>
    public class CalibrateRotatingDirectionUseCase : IUseCase<CalibrateRotatingDirectionUseCase.Parameter>, LoadOnDemandMeasurementUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly LoadOnDemandMeasurementUseCase _loadOnDemandMeasurementUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;

        private Parameter _parameter;
        private SpeedRotationDirection _direction;

        public CalibrateRotatingDirectionUseCase(IPopupManager popup, ILocalization localization,
            LoadOnDemandMeasurementUseCase loadOnDemandMeasurementUseCase, AddFeatureUseCase addFeatureUseCase)
        {
            _popup = popup;
            _localization = localization;
            _loadOnDemandMeasurementUseCase = loadOnDemandMeasurementUseCase;
            _addFeatureUseCase = addFeatureUseCase;
        }

        public async Task ExecuteAsync(Parameter parameter)
        {
            _parameter = parameter;
            // The buttons are Cancel, a neutral button for counter-clockwise and an OK button for
            // clockwise. The mapping in OnDirectionSelected depends on this order.
            await _popup.ShowMessageAsync(
                _localization.GetString("CalibrateRotatingDirection_Title"),
                _localization.GetString("CalibrateRotatingDirection_Description"),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Text_CounterClockwise"),
                _localization.GetString("Text_Clockwise"),
                OnDirectionSelected);
        }

        private async void OnDirectionSelected(DialogResult result)
        {
            // Cancel or any other result ends without measuring.
            if (result != DialogResult.Ok && result != DialogResult.Neutral)
                return;

            // Stored in a field because it is only used later, when the measurement callback
            // builds the feature.
            _direction = result == DialogResult.Ok ? SpeedRotationDirection.Clockwise : SpeedRotationDirection.CounterClockwise;
            await _popup.ShowProgressAsync();
            await _loadOnDemandMeasurementUseCase.ExecuteAsync(new LoadOnDemandMeasurementUseCase.Parameter
            {
                Asset = _parameter.Asset,
                ShowPopups = true,
            }, this);
            // Hidden once the measurement call returns. The feature post shows progress again in
            // the success callback and hides it in the feature callbacks.
            await _popup.HideProgressAsync();
        }

        public async void OnMeasurementOnDemandSuccess(Result result)
        {
            // The builder is resolved per sensor type key. A null request is reported as a generic
            // error, and nothing is posted.
            var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(_parameter.Asset.SensorTypeKey);
            var request = sensorUtils.BuildSpeedRotationCalibrationFeature(_parameter.Asset, result.MeasurementData, _direction);
            if (request == null)
            {
                await _popup.ShowMessageAsync(_localization.GetString("Text_Error"), _localization.GetString("Error_Common"));
                return;
            }

            await _popup.ShowProgressAsync();
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _parameter.Asset,
                FeatureRequest = request
            }, this);
        }

        public void OnMeasurementOnDemandFail(string message)
        {
            _popup.ShowMessageAndAutoHideAsync(_localization.GetString("Text_Error"), message);
        }

        /// <summary>
        /// Progress messages from the measurement are ignored.
        /// </summary>
        public void OnMeasurementOnDemanProgress(string message) { }

        public void OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            // Closes the progress opened before the feature was posted.
            _popup.HideProgressAsync();
            _popup.ShowMessageAndAutoHideAsync(null, _localization.GetString("Text_CalibrationSuccess"));
        }

        public void OnAddSensorFeatureError(ApiError error)
        {
            _popup.HideProgressAsync();
            _popup.ShowMessageAndAutoHideAsync(_localization.GetString("Text_Error"), error.Message);
        }

        public void Stop()
        {
            // Stops both child use cases this one drives.
            _loadOnDemandMeasurementUseCase.Stop();
            _addFeatureUseCase.Stop();
        }
    }
}
