/*
 * Stores one picture at one size. The base64 content is decoded and written to a file through
 * PictureUtils, and the returned path is recorded in the cache entry for that picture id, which is
 * created on first use. A single cache entry thus collects one path per size. The parameter is
 * kept in a field so the private helpers can read it, which ties each instance to one call at a
 * time.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class SavePictureUseCase : IUseCase<SavePictureUseCase.Parameter>
    {
        public class Parameter
        {
            public AssetPictureRequest AssetPicture { get; set; }

            public PictureSize PictureSize { get; set; }
        }

        private readonly PictureCacheRepository _pictureCacheRepo;
        private Parameter _parameter;

        public SavePictureUseCase(PictureCacheRepository pictureCacheRepository)
        {
            _pictureCacheRepo = pictureCacheRepository;
        }

        public async Task ExecuteAsync(Parameter parameter)
        {
            _parameter = parameter;
            // A missing picture or missing content means nothing is saved, and no error is raised.
            if (_parameter?.AssetPicture?.FileContent != null)
            {
                var picturePathStr = await SavePictureInFileAsync();
                // An empty path from the file save leaves the cache untouched.
                if (!string.IsNullOrEmpty(picturePathStr))
                {
                    await SavePathInCacheRepositoryAsync(picturePathStr);
                }
            }
        }

        public void Stop()
        {
        }

        private async Task<string> SavePictureInFileAsync()
        {
            var picture = _parameter.AssetPicture;
            // Throws FormatException if the content is not valid base64.
            var fileBytes = Convert.FromBase64String(picture.FileContent);
            return await PictureUtils.SavePictureAsync(picture.UniqueId, _parameter.PictureSize, fileBytes);
        }

        private async Task SavePathInCacheRepositoryAsync(string picturePathStr)
        {
            var picture = _parameter.AssetPicture;
            var pictureResponse = await _pictureCacheRepo.FindAsync(p => p.UniqueId == picture.UniqueId);
            var pictureLocalPath = new AssetPicturePath
            {
                Path = picturePathStr,
                Size = _parameter.PictureSize
            };
            if (pictureResponse == null)
            {
                pictureResponse = new AssetPictureResponse
                {
                    UniqueId = picture.UniqueId,
                    PictureType = picture.PictureType,
                    PicturePath = new List<AssetPicturePath>
                    {
                        pictureLocalPath
                    }
                };
            }
            else
            {
                // Paths already recorded for this size are removed before the new one is added.
                // For example, an entry with paths for two sizes that is saved again at one of
                // them still ends with two paths.
                pictureResponse.PicturePath.Remove(p => p.Size == _parameter.PictureSize);
                pictureResponse.PicturePath.Add(pictureLocalPath);
            }
            await _pictureCacheRepo.PutAsync(pictureResponse);
        }
    }
}
