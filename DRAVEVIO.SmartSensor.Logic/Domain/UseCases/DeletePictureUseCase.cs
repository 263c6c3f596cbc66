/*
 * Deletes a batch of asset pictures on the server and, for each successful deletion, removes the
 * picture from the asset's local copy and stores that asset again. Each usable parameter is sent
 * through the API invoker one at a time. Failures from every item are collected into two shared
 * flags, and a single callback is chosen after the loop. A plain failure outranks a handled
 * failure, which outranks success.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class DeletePictureUseCase : IUseCase<IEnumerable<DeletePictureUseCase.Parameter>, DeletePictureUseCase.ICallback>
    {
        private readonly AssetRepository _assetRepo;
        private readonly IApiInvoker _apiInvoker;

        public interface ICallback
        {
            void OnPictureDeletionSuccess();
            void OnPictureDeletionFail();
            void OnPictureDeletionFailHandled();
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public Common.DataModels.Requests.AssetPictureRequest AssetPicture { get; set; }
        }

        public DeletePictureUseCase(IApiInvoker apiInvoker, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _assetRepo = assetRepository;
        }

        public async Task ExecuteAsync(IEnumerable<Parameter> parameters, ICallback callback = null)
        {
            // The lambdas below capture these flags, and the flags are never reset during the
            // loop, so one failing item decides the final callback even when other items succeed.
            bool hasFail = false, hasFailHandled = false;
            OnFailure onFailureHandler = (ApiError error) => { hasFail = true; };
            OnFailure onFailureHandledHandler = (ApiError error) => { hasFailHandled = true; };

            foreach (var parameter in parameters)
            {
                // Items with no asset UniqueID or no picture are skipped without a call; they
                // count as neither success nor failure, so an empty or fully skipped batch still
                // ends in OnPictureDeletionSuccess.
                if (parameter?.Asset?.UniqueID != null && parameter?.AssetPicture != null)
                {
                    var assetResponse = parameter.Asset;
                    await _apiInvoker.InvokeAsync(AssetApi.DeletePicture(assetResponse.AssetID, assetResponse.UniqueID, parameter.AssetPicture).OnSuccess(async (resp) =>
                    {
                        await UpdateRepositoryAsync(parameter);
                    }).OnFailure(onFailureHandler).OnFailureHandled(onFailureHandledHandler));
                }
            }
            if (hasFail) callback?.OnPictureDeletionFail();
            else if (hasFailHandled) callback?.OnPictureDeletionFailHandled(); 
            else callback?.OnPictureDeletionSuccess();
        }

        public void Stop()
        {
        }

        private async Task UpdateRepositoryAsync(Parameter parameter)
        {
            var asset = parameter.Asset;
            // The match is by picture UniqueId; if the asset's local list does not contain that
            // picture, nothing is written to the repository.
            var pictureToBeRemoved = asset.AssetPictures.FirstOrDefault(p => p.UniqueId == parameter.AssetPicture.UniqueId); ;
            if (pictureToBeRemoved != null)
            {
                // The caller's own asset object is changed here before it is stored, so callers
                // holding it also see the picture removed.
                parameter.Asset.AssetPictures.Remove(pictureToBeRemoved);
                await _assetRepo.PutAsync(asset);
            }
        }
    }
}
