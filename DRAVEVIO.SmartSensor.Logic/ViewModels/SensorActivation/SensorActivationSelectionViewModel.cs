/*
 * Lets the user pick how a sensor gets activated, or picks for them when only one way fits.
 * OnCreate reads the ActivationParameters passed in by navigation and fetches the sensor's
 * firmware version while a progress popup is shown. It then asks the ISensorActivation registered
 * under the sensor's type key which methods that firmware allows. With no methods it shows a
 * blocking error and goes back. With exactly one it opens that method's page in place of this one.
 * Otherwise the select command records the choice, Done opens the matching page, and the chosen
 * method travels in the same parameters object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation
{
    public class SensorActivationSelectionViewModel : PageBaseViewModel
    {
        private readonly GetSensorInfoUseCase _getSensorInfoUseCase;
        /// <summary>
        /// Last method chosen through the select command; CmdDoneAsync navigates with whatever it
        /// holds at that moment.
        /// </summary>
        private ActivationMethod _selectedMethod;
        /// <summary>
        /// Set only in OnCreate from the navigation data. It is mutated with the chosen method and
        /// handed on to the activation page.
        /// </summary>
        private ActivationParameters _parameters;

        public SensorActivationSelectionViewModel(GetSensorInfoUseCase getSensorInfoUseCase)
            : base(false)
        {
            _getSensorInfoUseCase = getSensorInfoUseCase;

            CreateCommand(CmdDoneAsync);
            CreateCommand<ActivationMethod>(CmdSelectActivationMethod);
        }

        public List<ActivationMethod> ActivationMethods
        {
            get => Get<List<ActivationMethod>>("ActivationMethods");
            set => Set<List<ActivationMethod>>(value, "ActivationMethods");
        }

        /// <summary>
        /// The body runs in order: version fetch, method lookup, then the empty or single-method
        /// checks, all after the first await.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            if (navigationData != null)
            {
                _parameters = navigationData as ActivationParameters;

                var fwVersion = await GetFirmwareVersionAsync();
                // The activation rules are resolved per sensor type, so the same firmware string
                // can give different method lists for different sensor types.
                var activation = DependencyManager.ResolveKeyed<Domain.Sensors.Contracts.Utils.ISensorActivation>(_parameters.SensorTypeKey);
                ActivationMethods = activation.GetActivationMethods(fwVersion);

                // For example, a list of just Nfc skips user choice and opens INfcActivationPage
                // with closeThisPage true, so this page is replaced.
                if (ActivationMethods == null || !ActivationMethods.Any())
                    ShowNoActivationAvailablePopup();
                else if (ActivationMethods?.Count == 1)
                    await NavigateToActivationPageAsync(ActivationMethods.First(), closeThisPage: true);
            }
        }

        private async Task<string> GetFirmwareVersionAsync()
        {
            await Popup.ShowProgressAsync();

            var sensorInfoResult = await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters
            {
                SensorId = _parameters.SensorId,
                SensorType = _parameters.SensorTypeKey.SensorType
            });

            await Popup.HideProgressAsync();
            // Prefers FirmwareVersion and falls back to BaseFirmwareVersion. If the result or its
            // Sensor is null, null is returned and passed to GetActivationMethods.
            return sensorInfoResult?.Sensor?.FirmwareVersion ?? sensorInfoResult?.Sensor?.BaseFirmwareVersion;
        }

        private async Task NavigateToActivationPageAsync(ActivationMethod activationMethod, bool closeThisPage = false)
        {
            // Stored before the switch so the next page reads the method from the shared
            // parameters.
            _parameters.ActivationMethod = activationMethod;

            // A method with no case here still gets stored in the parameters, but no page opens.
            switch (activationMethod)
            {
                case ActivationMethod.Vibration:
                    await Navigation.GoPageAsync<IVibrationActivationPage>(_parameters, closeCurrentPage: closeThisPage);
                    break;
                case ActivationMethod.ManualFlip:
                    await Navigation.GoPageAsync<IFlipActivationPage>(_parameters, closeCurrentPage: closeThisPage);
                    break;
                case ActivationMethod.Nfc:
                    await Navigation.GoPageAsync<INfcActivationPage>(_parameters, closeCurrentPage: closeThisPage);
                    break;
                case ActivationMethod.ButtonClick:
                    await Navigation.GoPageAsync<IButtonClickActivationPage>(_parameters, closeCurrentPage: closeThisPage);
                    break;
            }
        }

        /// <summary>
        /// Uses the default closeThisPage of false, so the selection page stays below the
        /// activation page.
        /// </summary>
        private async Task CmdDoneAsync()
        {
            await NavigateToActivationPageAsync(_selectedMethod);
        }

        private void CmdSelectActivationMethod(ActivationMethod activationMethod)
        {
            _selectedMethod = activationMethod;
        }

        private void ShowNoActivationAvailablePopup()
        {
            // Not awaited. Because cancelable is false, the dialog can only be closed through its
            // button, and closing it navigates back.
            Popup.ShowMessageAsync(Localization.GetString("Text_Error"),
                Localization.GetString("Error_NoActivationSupported"),
                confirmText: Localization.GetString("Button_OK"),
                dialogClosedCallback: async _ => await Navigation.GoBackAsync(),
                cancelable: false);
        }
    }
}
