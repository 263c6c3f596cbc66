/*
 * Lets the user take responsibility for an asset. It checks connectivity and calls
 * AssetApi.TakeResponsibility while a progress indicator is shown. On success it copies the
 * responsible person's ID and name from the parameter into the asset and saves the asset locally.
 * Every outcome is reported through popups rather than a callback.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class TakeResponsibilityUseCase : IUseCase<TakeResponsibilityUseCase.Parameter>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ILocalization _localization;
        private readonly IConnectivityManager _connectivity;
        private readonly IPopupManager _popup;
        private readonly AssetRepository _assetRepo;
        private Parameter _parameter;

        public TakeResponsibilityUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization, 
            IConnectivityManager connectivity, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _localization = localization;
            _connectivity = connectivity;
            _popup = popup;
            _assetRepo = assetRepository;
        }

        public async Task ExecuteAsync(Parameter parameter)
        {
            // Without a network the error popup is shown and the method returns before the
            // progress indicator appears or _parameter is set.
            if (!(_connectivity.IsNetworkAvailable()))
            {
                await _popup.ShowMessageAsync(_localization.GetString("Text_Error"), _localization.GetString("Error_NetworkNotAvailable"));
                return;
            }

            _parameter = parameter;

            await _popup.ShowProgressAsync();
            await _apiInvoker.InvokeAsync(AssetApi.TakeResponsibility(parameter.Asset.AssetID)
                .OnSuccess(async (response) =>
                {
                    // The asset is updated from the parameter, not from the response, and a null
                    // AssetResponsibleId becomes 0.
                    _parameter.Asset.AssetResponsibleID = _parameter.AssetResponsibleId.GetValueOrDefault();
                    _parameter.Asset.AssetResponsibleName = _parameter.AssetResponsibleName;

                    await _assetRepo.PutAsync(_parameter.Asset);

                    // The success popup comes after the local save, so it is not shown if PutAsync
                    // throws.
                    await _popup.ShowMessageAsync(_localization.GetString("Text_Congratulations"),
                        _localization.GetString("Text_TakeResponsibilitySuccessful"));

                }).OnFailure(async apiError =>
                {
                    // A null title is passed; network-unavailable errors show the API's own
                    // message, and anything else shows the common error text.
                    await _popup.ShowMessageAsync(null,
                            apiError.ErrorCode == Common.Network.Error.ApiErrorCode.NetworkUnavailable
                        ? apiError.Message
                        : _localization.GetString("Error_Common"));
                }));

            // Hidden once InvokeAsync returns, whichever handler ran.
            await _popup.HideProgressAsync();
        }

        public void Stop()
        {

        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public int? AssetResponsibleId { get; set; }
            public string AssetResponsibleName { get; set; }
        }
    }
}
