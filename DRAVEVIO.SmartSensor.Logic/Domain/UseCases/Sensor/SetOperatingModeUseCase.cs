/*
 * Lets the user pick a new operating mode for an asset's sensor from a popup, then applies it.
 * ExecuteAsync reads the current mode, builds the list of modes to offer from sensor-type
 * utilities resolved by the asset's SensorTypeKey, and opens the popup. On Ok, a sensor that is
 * currently on has its mode changed through ChangeOperatingModeUseCase. A sensor that is off is
 * first sent through the activation page and then given an operating-mode feature through
 * AddFeatureUseCase. Both paths report back through callback interfaces into End, which relies on
 * _parameters and _sensorWillBeOff stored earlier in the same run.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class SetOperatingModeUseCase : IUseCase<SetOperatingModeUseCase.Parameter>, ChangeOperatingModeUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly INavigationManager _navigation;
        private readonly ChangeOperatingModeUseCase _changeOperatingModeUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly FeatureFactoryBase _featureFactory;

        /// <summary>
        /// Set by ExecuteAsync and read by every later step and callback, because the popup,
        /// navigation and sub-use-case callbacks carry no parameter of their own.
        /// </summary>
        private Parameter _parameters;
        /// <summary>
        /// Captured from the selected item when the user confirms; End reads it on success to set
        /// SensorRange to Off.
        /// </summary>
        private bool _sensorWillBeOff;

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        public SetOperatingModeUseCase(IPopupManager popup, 
            ILocalization localization, 
            INavigationManager navigation, 
            ChangeOperatingModeUseCase changeOperatingModeUseCase, 
            AddFeatureUseCase addFeatureUseCase,
            FeatureFactoryBase featureFactory)
        {
            _popup = popup;
            _localization = localization;
            _navigation = navigation;
            _changeOperatingModeUseCase = changeOperatingModeUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactory = featureFactory;
        }

        public async Task ExecuteAsync(Parameter parameters)
        {
            _parameters = parameters;
            OperatingMode currentMode = _parameters.Asset.GetOperatingMode();
            IEnumerable<OperatingModeItem> supportedModes = GetSupportedOperatingModes(currentMode, out OperatingModeItem currentModeItem);

            // The lambda runs after the popup closes; only DialogResult.Ok leads anywhere, any
            // other result leaves the asset untouched.
            await _popup.ShowChangeOperatingModePopupAsync(supportedModes, currentModeItem, (dialogResult, selectedModeItem) => 
            {
                if (dialogResult == DialogResult.Ok)
                {
                    ChangeOperatingMode(currentModeItem, selectedModeItem);
                }
            });
        }

        public void Stop()
        {
            _changeOperatingModeUseCase.Stop();
        }

        /// <summary>
        /// The path is chosen by the current mode, not the selected one. Example: current mode off
        /// and selected mode on goes to ActivateSensor; current mode on and selected mode off goes
        /// to the direct change, with _sensorWillBeOff set to true.
        /// </summary>
        private void ChangeOperatingMode(OperatingModeItem currentModeItem, OperatingModeItem selectedModeItem)
        {
            _sensorWillBeOff = !selectedModeItem.IsSensorOn;
            if (currentModeItem.IsSensorOn)
            {
                ChangeOperatingMode(selectedModeItem);
            }
            else
            {
                ActivateSensor(selectedModeItem);
            }
        }

        /// <summary>
        /// The outcome arrives through OnChangeOperatingModeEnd rather than a return value; the
        /// progress indicator wraps the awaited call.
        /// </summary>
        private async void ChangeOperatingMode(OperatingModeItem selectedModeItem)
        {
            await _popup.ShowProgressAsync();
            var changeOperatingModeParam = new ChangeOperatingModeUseCase.Parameter { Asset = _parameters.Asset, OperatingMode = selectedModeItem.OperatingMode };
            await _changeOperatingModeUseCase.ExecuteAsync(changeOperatingModeParam, this);
            await _popup.HideProgressAsync();
        }

        void ChangeOperatingModeUseCase.ICallback.OnChangeOperatingModeEnd(bool isSuccessful, string message)
        {
            End(isSuccessful, message);
        }

        private async void ActivateSensor(OperatingModeItem selectedModeItem)
        {
            // The activation page invokes EndAction when activation finishes, which carries the
            // earlier selection into OnActivationSuccess.
            await _navigation.GoPageAsync<ISensorActivationSelectionPage>(new Model.ActivationParameters()
            {
                SensorTypeKey = _parameters.Asset.SensorTypeKey,
                SensorId = _parameters.Asset.Sensor.SensorIdentifier,
                EndAction = () => OnActivationSuccess(selectedModeItem)
            });
        }

        private async void OnActivationSuccess(OperatingModeItem selectedModeItem)
        {
            // For a sensor that was off, the mode is applied as a feature request built by the
            // factory, not through ChangeOperatingModeUseCase.
            SensorFeatureRequest feature = _featureFactory.BuildOperatingModeFeature(_parameters.Asset, selectedModeItem.OperatingMode);    
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters() 
            { 
                Asset = _parameters.Asset, 
                FeatureRequest = feature 
            }, this);

            // The dashboard is returned to after the add-feature call is awaited; the result
            // message comes separately from the callbacks into End.
            await _navigation.ReturnPageAsync<IAssetDashboardPage>(true);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            End(false, error.Message);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            End(true, string.Empty);
        }

        /// <summary>
        /// With the current mode on, every mode from the sensor utilities is offered. With it off,
        /// only DEFAULT and the current mode are offered. currentModeItem is handed back so
        /// ChangeOperatingMode can check IsSensorOn.
        /// </summary>
        private IEnumerable<OperatingModeItem> GetSupportedOperatingModes(OperatingMode currentMode, out OperatingModeItem currentModeItem)
        {
            ISensorUtils sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(_parameters.Asset.SensorTypeKey);
            IEnumerable<OperatingModeItem> allModes = sensorUtils.GetOperatingModes();

            currentModeItem = allModes.FirstOrDefault(p => p.OperatingMode == currentMode);
            IEnumerable<OperatingModeItem> supportedModes = currentModeItem.IsSensorOn ? allModes : allModes.Where(p => p.OperatingMode == OperatingMode.DEFAULT || p.OperatingMode == currentMode);
            // Marks the current mode so the popup shows it preselected.
            supportedModes.FirstOrDefault(p => p.OperatingMode == currentMode).IsSelected = true;

            return supportedModes;
        }

        /// <summary>
        /// Shared end point of all three callbacks. IsCommunicating is cleared whatever the
        /// outcome. Success shows an auto-hiding localized message. Failure shows the message
        /// passed in, which is the API error or the change-mode message.
        /// </summary>
        private async void End(bool isSuccessful, string message)
        {
            _parameters.Asset.IsCommunicating = false;

            if (isSuccessful)
            {
                await _popup.ShowMessageAndAutoHideAsync(null, _localization.GetString("Text_ChangeOperatingModeSuccess"));
                if (_sensorWillBeOff) _parameters.Asset.SensorRange = SensorRange.Off;
            }
            else
            {
                await _popup.ShowMessageAsync(message);
            }
        }
    }
}
