/*
 * Resolves a local file path for an asset picture, downloading and saving the picture when no
 * suitable file exists yet. ExecuteAsync first picks the picture's metadata from the asset, by
 * UniqueId or else by picture type, and then checks for a local file. If there is none, it
 * downloads the requested size and passes the bytes to SavePictureUseCase. The parameter,
 * callback, metadata and result path are kept in fields that the private helpers read, so
 * ExecuteAsync sets them before any helper runs.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class GetPictureUseCase : IUseCase<GetPictureUseCase.Parameter, string, GetPictureUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly SavePictureUseCase _savePictureUseCase;

        private Parameter _parameter;
        private ICallback _callback;
        private AssetPictureResponse _pictureInfo;
        private string _picturePath;

        public interface ICallback
        {
            void OnPictureGetSuccess(string picturePath);
            void OnPictureGetFail();
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public AssetPictureType PictureType { get; set; }
            public string UniqueId { get; set; }
            public PictureSize PictureSize { get; set; } = PictureSize.Original;
        }

        public GetPictureUseCase(IApiInvoker apiInvoker, SavePictureUseCase savePictureUseCase)
        {
            _apiInvoker = apiInvoker;
            _savePictureUseCase = savePictureUseCase;
        }

        public async Task<string> ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;
            _callback = callback;

            // With no UniqueId, the first picture of the requested type is chosen; otherwise the
            // picture with that UniqueId is chosen. A null asset or a null picture list leaves
            // _pictureInfo null.
            _pictureInfo = parameter.UniqueId == null ? 
                parameter.Asset?.AssetPictures?.FirstOrDefault(p => p.PictureType == _parameter.PictureType) : 
                parameter.Asset?.AssetPictures?.FirstOrDefault(p => p.UniqueId == _parameter.UniqueId);

            // This writes into the caller's Parameter, because DispatchSuccess later builds the
            // file path from parameter.UniqueId.
            parameter.UniqueId ??= _pictureInfo?.UniqueId;
            if (string.IsNullOrEmpty(parameter.UniqueId))
            {
                DispatchFail();
                return null;
            }

            // A Standard request is answered with an existing Thumbnail file when one exists. For
            // example, asking for Standard with the thumbnail already on disk returns the
            // thumbnail path and downloads nothing.
            if (_parameter.PictureSize == PictureSize.Standard)
            {
                if (await PictureUtils.IsPictureExistAsync(parameter.UniqueId, PictureSize.Thumbnail))
                {
                    DispatchSuccess(PictureSize.Thumbnail);
                    return _picturePath;
                }
            }

            // An existing file of the requested size wins. A UniqueId supplied by the caller but
            // missing from the asset's list, with no file on disk, leaves _pictureInfo null and
            // ends in failure.
            if (await PictureUtils.IsPictureExistAsync(parameter.UniqueId, _parameter.PictureSize))
            {
                DispatchSuccess(_parameter.PictureSize);
            }
            else if (_pictureInfo != null)
            {
                await DownloadPictureAsync(_pictureInfo);
            }
            else
            {
                DispatchFail();
            }

            return _picturePath;
        }

        public void Stop()
        {
        }

        private async Task DownloadPictureAsync(AssetPictureResponse pictureResponse)
        {
            // Takes the server path whose Size equals the requested size; if there is no such
            // entry, or no invoker, the call fails without touching the network.
            string picturePath = pictureResponse.PicturePath?.FirstOrDefault(p => p.Size == _parameter.PictureSize)?.Path;
            if (!string.IsNullOrEmpty(picturePath) && _apiInvoker != null)
            {
                await _apiInvoker.InvokeAsync(AssetApi.DownloadPicture(picturePath).OnSuccess(async (pictureBytes) =>
                {
                    // The request is rebuilt from the downloaded bytes with the original type and
                    // UniqueId, so the save uses the same id that the file path is later built
                    // from.
                    AssetPictureRequest pictureRequest = PictureUtils.CreatePictureRequest(pictureResponse.PictureType, pictureBytes, pictureResponse.UniqueId);
                    await SavePictureLocallyAsync(pictureRequest);
                }).OnFailure((ApiError error) =>
                {
                    DispatchFail();
                }));
            }
            else
            {
                DispatchFail();
            }
        }

        private async Task SavePictureLocallyAsync(AssetPictureRequest assetPicture)
        {
            await _savePictureUseCase.ExecuteAsync(new SavePictureUseCase.Parameter()
            {
                AssetPicture = assetPicture,
                PictureSize = _parameter.PictureSize
            });
            // Success is reported only after the save has been awaited, with a path built from the
            // same UniqueId and size that were passed to the save.
            DispatchSuccess(_parameter.PictureSize);
        }

        private void DispatchSuccess(PictureSize pictureSize)
        {
            // The path comes from the UniqueId and size rather than from the server path, so
            // cached and freshly downloaded pictures resolve the same way.
            _picturePath = PictureUtils.GetPictureFilePath(_parameter.UniqueId, pictureSize);
            _callback?.OnPictureGetSuccess(_picturePath);
        }

        private void DispatchFail()
        {
            _callback?.OnPictureGetFail();
        }
    }
}
