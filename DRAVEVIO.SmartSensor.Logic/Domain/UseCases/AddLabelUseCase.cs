using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.ViewModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Scans the code of a label stuck on the asset and adds it to the asset.
    /// </summary>
    public class AddLabelUseCase : IUseCase<AssetExtendedResponse>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly INavigationManager _navigation;
        private readonly IConnectivityManager _connectivity;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        public AddLabelUseCase(IApiInvoker apiInvoker, INavigationManager navigation, IConnectivityManager connectivity, IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _navigation = navigation;
            _connectivity = connectivity;
            _popup = popup;
            _localization = localization;
        }

        public async Task ExecuteAsync(AssetExtendedResponse asset)
        {
            // Checked before opening the scanner, so the user is never sent to scan a label that
            // cannot be posted while offline.
            if (!_connectivity.IsNetworkAvailable())
            {
                await _popup.ShowMessageAsync(_localization.GetString("Text_Error"), _localization.GetString("Error_NetworkNotAvailable"));
                return;
            }

            // The scan page reports its result through ScanEndAction, which posts the scanned code
            // for this asset.
            await _navigation.GoPageAsync<IBarcodeScanPage>(new BarcodeScanParameters
            {
                Title = _localization.GetString("Title_AddLabel"),
                ScanEndAction = async code => await AddLabelAsync(asset, code)
            });
        }

        private async Task AddLabelAsync(AssetExtendedResponse asset, string code)
        {
            // Leaves the scan page first, even when no code was read. A null or empty code ends
            // here with no request and no message.
            await _navigation.GoBackAsync();
            if (string.IsNullOrEmpty(code))
                return;

            await _popup.ShowProgressAsync();
            // The label is posted by AssetID. Success only shows an auto-hiding message; the asset
            // object passed in is not changed.
            await _apiInvoker.InvokeAsync(AssetApi.AddLabel(asset.AssetID, new AssetLabelAddRequest { LabelValue = code })
                .OnSuccess(async response =>
                {
                    await _popup.ShowMessageAndAutoHideAsync(null, _localization.GetString("Text_LabelAdded"));
                })
                .OnFailure(async apiError =>
                {
                    await _popup.ShowMessageAsync(null, apiError.Message ?? _localization.GetString("Error_Common"));
                }));
            await _popup.HideProgressAsync();
        }

        public void Stop()
        {
        }
    }
}
