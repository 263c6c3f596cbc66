using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Sets an asset's favorite flag on the server and mirrors it into the local asset repository.
    /// </summary>
    public class AssetFavoriteUseCase : IUseCase<AssetFavoriteUseCase.Parameter>
    {
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public bool IsFavorite { get; set; }
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepo;

        public AssetFavoriteUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _assetRepo = assetRepository;
        }

        public async Task ExecuteAsync(Parameter parameter)
        {
            await _popup.ShowProgressAsync();
            await _apiInvoker.InvokeAsync(AssetApi.ChangeFavoriteState(parameter.Asset, parameter.IsFavorite)
                .OnSuccess(async response =>
                {
                    // The local asset changes only after the server accepts the change, so on
                    // failure the cached favorite state stays as it was.
                    parameter.Asset.IsFavorite = parameter.IsFavorite;
                    await _assetRepo.PutAsync(parameter.Asset);
                })
                .OnFailure(async apiError =>
                {
                    // Falls back to a generic error text when the API error carries no message.
                    await _popup.ShowMessageAsync(null, apiError.Message ?? _localization.GetString("Error_Common"));
                }));
            await _popup.HideProgressAsync();
        }

        public void Stop()
        {
        }
    }
}
