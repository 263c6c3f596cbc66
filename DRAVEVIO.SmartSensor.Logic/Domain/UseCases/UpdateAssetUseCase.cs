using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Fetches an asset from the cloud and stores it locally (an asset changed elsewhere, e.g. told by a notification).
    /// </summary>
    public class UpdateAssetUseCase : IUseCase<int>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly AssetRepository _assetRepository;

        public UpdateAssetUseCase(IApiInvoker apiInvoker, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _assetRepository = assetRepository;
        }

        /// <summary>
        /// Only a successful fetch writes the asset through PutAsync. No failure handler is set
        /// here, so a failed fetch leaves the local asset as it was.
        /// </summary>
        public async Task ExecuteAsync(int assetId)
        {
            await _apiInvoker.InvokeAsync(AssetApi.GetAsset(assetId)
                .OnSuccess(async asset => await _assetRepository.PutAsync(asset)));
        }

        public void Stop()
        {
        }
    }
}
