/*
 * Activates a subscription for a sensor from an activation code that the user scans or types.
 * ExecuteAsync stores the parameter and callback, checks camera permission and opens a
 * barcode-scan page, handing it a BarcodeScanParameters object that the page fills in. When the
 * page returns, OnReturnFromBarcodScanPage reads the code back from that same object. If the code
 * passes a length check, it is posted to the sensor API with the sensor's identifier. On success
 * the subscription is attached to the sensor details, saved through AssetRepository and reported
 * to the callback.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ActivateSubscriptionUseCase : IUseCase<ActivateSubscriptionUseCase.Parameters, ActivateSubscriptionUseCase.ICallback>
    {
        private readonly INavigationManager _navigation;
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepository;

        /// <summary>
        /// Shared between the two halves of the flow: ExecuteAsync sets it before navigating, the
        /// return handler reads the code from it and resets it to null once a code is taken.
        /// </summary>
        private BarcodeScanParameters _barcodeScanParameters;

        private Parameters _parameter;
        private ICallback _callback = null;


        public ActivateSubscriptionUseCase(INavigationManager navigation, IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization, AssetRepository assetRepository)
        {
            _navigation = navigation;
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _assetRepository = assetRepository;
        }

        public async Task ExecuteAsync(Parameters parameter, ICallback callback = null)
        {
            _parameter = parameter;
            _callback = callback;

            // A non-null value means a scan page was opened and no code has been consumed yet, so
            // a second call during that time does nothing.
            if (_barcodeScanParameters == null)
            {
                await _popup.ShowProgressAsync();

                // Without camera permission no page is opened and only the progress popup is shown
                // and hidden.
                if(await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
                {
                    // MaxLength 39 on manual entry matches the exact length the return handler
                    // requires.
                    _barcodeScanParameters = new BarcodeScanParameters()
                    {
                        Title = _localization.GetString("Title_ActivateSubscription"),
                        ManualInputSettings = new ManualInputSettings()
                        {
                            DashInterval = 4,
                            MaxLength = 39,
                            Placeholder = _localization.GetString("Text_Code")
                        }
                    };

                    // The caller's page stays open; the action delegate runs when the scan page
                    // navigates back.
                    await _navigation.GoPageAsync<IBarcodeScanPage>(parameter: _barcodeScanParameters, action: OnReturnFromBarcodScanPage, closeCurrentPage: false);
                }
                await _popup.HideProgressAsync();
            }
        }

        /// <summary>
        /// Reads the code from the shared parameters object rather than from navigationData.
        /// </summary>
        private async void OnReturnFromBarcodScanPage(object navigationData)
        {
            if (_barcodeScanParameters?.QRCode != null)
            {
                var activationCode = _barcodeScanParameters.QRCode;
                // Cleared before any await, so ExecuteAsync can start a fresh scan even while this
                // request is still running.
                _barcodeScanParameters = null;

                await _popup.ShowProgressAsync();

                // A code of any other length gets a localized error message and never reaches the
                // API.
                if(activationCode.Length != 39)
                {
                    await _popup.ShowMessageAsync(_localization.GetString("Error_ActivationCodeLength"));
                    return;
                }

                await _apiInvoker.InvokeAsync(SensorApi.PostSensorSubscription(activationCode, _parameter.SensorDetail.SensorIdentifier).OnSuccess(async (SensorSubscriptionDetailsResponse subscription) =>
                {
                    // Mutates the caller's SensorDetail object in place, so the saved record and
                    // the caller both see the new subscription.
                    _parameter.SensorDetail.Subscription = subscription;
                    await _assetRepository.SaveSensorSubscriptionAsync(_parameter.SensorDetail);
                    _callback?.OnActivationSuccess(subscription);
                    await _popup.ShowMessageAndAutoHideAsync(message: _localization.GetString("Success_ActivateSubscription"));
                }).OnFailure((ApiError apierror) =>
                {
                    _popup.ShowMessageAsync(apierror.Message);
                }));

                await _popup.HideProgressAsync();
            }
        }

        public void Stop() { }

        public class Parameters
        {
            public SensorDetailsResponse SensorDetail { get; set; }            
        }

        public interface ICallback
        {
            void OnActivationSuccess(SensorSubscriptionDetailsResponse sensorSubscriptionDetailsResponse);
        }
    }
}
