/*
 * Uploads pictures for assets one at a time and, for each upload the API accepts, merges the
 * returned picture into the in-memory asset, stores that asset in the local repository and saves
 * the picture through SavePictureUseCase. Each upload yields a three-way outcome: true for
 * success, false for failure, and null for a handled failure or a skipped parameter. ExecuteAsync
 * folds these outcomes into a single callback notification, and any false outranks any null. A
 * null parameter list produces no callback at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AddPictureForAssetUseCase : IUseCase<IEnumerable<AddPictureForAssetUseCase.Parameter>, AddPictureForAssetUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly SavePictureUseCase _savePictureUseCase;
        private readonly AssetRepository _assetRepo;

        public AddPictureForAssetUseCase(
            IApiInvoker apiInvoker, 
            SavePictureUseCase savePictureUseCase,
            AssetRepository assetRepository
            )
        {
            _apiInvoker = apiInvoker;
            _savePictureUseCase = savePictureUseCase;
            _assetRepo = assetRepository;
        }

        /// <summary>
        /// Example: outcomes [true, null, false] give OnPictureAddFail, [true, null] give
        /// OnPictureAddFailHandled, and an empty list gives OnPictureAddSuccess.
        /// </summary>
        public async Task ExecuteAsync(IEnumerable<Parameter> parameters, ICallback callback = null)
        {
            if (parameters != null)
            {
                var hasFail = false;
                var hasFailHandled = false;
                foreach (var parameter in parameters)
                {
                    // Uploads are awaited one after another, so each asset update and picture save
                    // finishes before the next request starts.
                    var result = await PostPictureAsync(parameter);
                    // On a bool? value, `== false` matches only an actual false and never null, so
                    // the null case needs its own branch.
                    if (result == false) hasFail = true;
                    else if (result == null) hasFailHandled = true;
                }

                if (hasFail) callback?.OnPictureAddFail();
                else if (hasFailHandled) callback?.OnPictureAddFailHandled();
                else callback?.OnPictureAddSuccess();
            }
        }

        public void Stop()
        { }

        private async Task<bool?> PostPictureAsync(Parameter parameter)
        {
            // Starting at null means a parameter with no picture content is never sent and is
            // reported as a handled failure, not as a success.
            bool? result = null;
            if (parameter?.AssetPicture?.FileContent != null)
            {
                await _apiInvoker.InvokeAsync(AssetApi.AddPicture(parameter.Asset.AssetID, parameter.Asset.UniqueID, parameter.AssetPicture)
                                                .OnSuccess(async (pictureResp) =>
                                                {
                                                    // The local asset record is updated before the
                                                    // picture is saved, so both steps run only after the
                                                    // server has accepted the upload.
                                                    await UpdateAssetRepositoryAsync(pictureResp, parameter.Asset);
                                                    await SavePictureAsync(parameter);
                                                    result = true;
                                                })
                                                .OnFailure((error) =>
                                                {
                                                    result = false;
                                                })
                                                .OnFailureHandled((error) =>
                                                {
                                                    result = null; //which means the error is handled.
                                                })
                                            );
            }
            return result;
        }

        private async Task SavePictureAsync(Parameter parameter)
        {
            await _savePictureUseCase.ExecuteAsync(new SavePictureUseCase.Parameter()
            {
                AssetPicture = parameter.AssetPicture,
                PictureSize = parameter.PictureSize
            });
        }

        /// <summary>
        /// A picture whose UniqueId is already on the asset leaves the asset unchanged and
        /// unstored. Otherwise, a non-Report picture replaces every picture of its type, keeping
        /// one per type, while Report pictures accumulate. Example: with [typeX A, Report R1],
        /// adding typeX B gives [R1, B], and adding Report R2 then gives [R1, B, R2].
        /// </summary>
        private async Task UpdateAssetRepositoryAsync(AssetPictureResponse picture, AssetExtendedResponse asset)
        {
            // The list is changed in place on the caller's asset object, so it must exist first,
            // and the caller's Parameter.Asset sees the merged list afterwards.
            if (asset.AssetPictures == null) asset.AssetPictures = new List<AssetPictureResponse>();

            var exitedPicture = asset.AssetPictures.FirstOrDefault(p => p.UniqueId == picture.UniqueId);
            if (exitedPicture == null)
            {
                if (picture.PictureType != Common.DataModels.Enums.AssetPictureType.Report)
                {
                    asset.AssetPictures.RemoveAll(p => p.PictureType == picture.PictureType);
                }

                asset.AssetPictures.Add(picture);
                await _assetRepo.PutAsync(asset);
            }
        }


        #region Parameter Definition

        /// <summary>
        /// PictureSize is used only when the picture is saved locally and is not sent to the API.
        /// </summary>
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public AssetPictureRequest AssetPicture { get; set; }
            public Common.DataModels.Enums.PictureSize PictureSize { get; set; }
        }
        #endregion

        #region Callback Interface
        public interface ICallback
        {
            void OnPictureAddSuccess();
            void OnPictureAddFail();
            void OnPictureAddFailHandled();
        }
        #endregion

    }
}
