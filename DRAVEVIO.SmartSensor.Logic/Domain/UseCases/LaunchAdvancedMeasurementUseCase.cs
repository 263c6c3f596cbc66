/*
 * Asks the user to confirm an advanced measurement, then loads the asset's measurements and opens
 * the laser warning page. ExecuteAsync stores the parameters, which every later callback reads,
 * and shows a confirm prompt; OK starts LoadMeasurementsUseCase with this instance as callback. On
 * success it navigates straight on. On failure it shows a dialog that can reload, continue to the
 * page anyway, or cancel.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.ViewModels.AdvancedMeasurement;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class LaunchAdvancedMeasurementUseCase :
        IUseCase<LaunchAdvancedMeasurementUseCase.Parameters>,
        LoadMeasurementsUseCase.ICallback
    {
        // ============================== Private data ==============================

        public class Parameters
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        // Services
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly INavigationManager _navigation;

        // UseCases
        private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;

        // Other
        private Parameters _parameters;

        // ============================== Constructor ==============================

        public LaunchAdvancedMeasurementUseCase(
            IPopupManager popup,
            ILocalization localization,
            INavigationManager navigation,
            LoadMeasurementsUseCase loadMeasurementsUseCase)
        {
            _popup = popup;
            _localization = localization;
            _navigation = navigation;
            _loadMeasurementsUseCase = loadMeasurementsUseCase;
        }

        // ============================== Methods ==============================

        public async Task ExecuteAsync(Parameters parameters)
        {
            _parameters = parameters;

            // Only DialogResult.Ok goes on; cancelling or any other result ends the use case
            // without loading.
            await _popup.ShowMessageAsync(
                _localization.GetString("Title_AdvancedMeasurement"),
                _localization.GetString("Text_AdvancedMeasurement_Prompt"),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Button_OK"),
                async (dialogResult) => {
                    if (dialogResult == DialogResult.Ok)
                    {
                        await LoadMeasurementsAsync();
                    }
                },
                dismissable: false,
                cancelable: true);
        }

        public void Stop()
        {
            _loadMeasurementsUseCase.Stop();
        }

        private async Task LoadMeasurementsAsync()
        {
            // The load runs with popups and connection improvement turned off and closes the
            // connection on its own. It is also handed a nameplate built from the asset's current
            // properties to restore. Failures come back through OnMeasurementsFail.
            await _loadMeasurementsUseCase.ExecuteAsync(new LoadMeasurementsUseCase.Parameter
            {
                Asset = _parameters.Asset,
                SelfTestRequest = false,
                AutoConnectionClose = true,
                MeasurementOnDemand = false,
                NameplateToBeRestored = new NameplateData(_parameters.Asset.AssetProperties),
                ApplyConnectionImprovementConfig = false,
                ShowPopups = false
            }, this);
        }

        void LoadMeasurementsUseCase.ICallback.OnCommandProgress(string newStatus)
        {
        }

        /// <summary>
        /// The dialog adds the localized retry text, which names the sensor, below the failure
        /// message. A retry calls LoadMeasurementsAsync again and can land back here, so the user
        /// can loop until the load succeeds or they continue or cancel.
        /// </summary>
        async void LoadMeasurementsUseCase.ICallback.OnMeasurementsFail(string message)
        {
            await _popup.ShowMessageAsync(
                _localization.GetString("Dialog_Title_Retry_Load_Measurement"),
                message + "\n\n" + GetRetryText(),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Button_Continue"),
                _localization.GetString("Button_Retry"),
                async (dialogResult) => {
                    // Cancel and any unlisted result fall through the switch and end the use case.
                    switch (dialogResult)
                    {
                        case DialogResult.Ok: // Retry
                            await LoadMeasurementsAsync();
                            break;
                        case DialogResult.Neutral: // Proceed
                            await NavigateToAdvancedMeasurementPageAsync();
                            break;
                    }
                },
                dismissable: false,
                cancelable: true);
        }

        async void LoadMeasurementsUseCase.ICallback.OnMeasurementsSuccess(LoadMeasurements.Result result)
        {
            await NavigateToAdvancedMeasurementPageAsync();
        }

        /// <summary>
        /// Puts the sensor identifier into the localized template's placeholder; Asset.Sensor must
        /// be non-null.
        /// </summary>
        private string GetRetryText()
        {
            var sensorName = _parameters.Asset.Sensor.SensorIdentifier;
            return string.Format(_localization.GetString("Text_AdvancedMeasurement_Retry"), sensorName);
        }

        /// <summary>
        /// Both the success path and the continue choice of the retry dialog end here, on the laser
        /// warning page for the same asset.
        /// </summary>
        private async Task NavigateToAdvancedMeasurementPageAsync()
        {
            await _navigation.GoPageAsync<ILaserWarningPage>(new LaserWarningParameters
            {
                Asset = _parameters.Asset
            });
        }
    }
}
