/*
 * Prunes the local picture cache: it collects the distinct picture ids referenced by the given
 * assets and deletes every cached picture whose id is not among them. Each deleted picture has its
 * files removed from disk before its repository entry is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class MaintainPictureCacheUseCase : IUseCase<MaintainPictureCacheUseCase.Parameter>
    {
        public class Parameter
        {
            public IEnumerable<AssetExtendedResponse> Assets { get; set; }
        }

        private readonly PictureCacheRepository _pictureCacheRepo;

        public MaintainPictureCacheUseCase(PictureCacheRepository pictureCacheRepository)
        {
            _pictureCacheRepo = pictureCacheRepository;
        }

        public async Task ExecuteAsync(Parameter parameter)
        {
            // A null parameter or null Assets yields null and skips pruning entirely, whereas an
            // empty Assets yields an empty dictionary and deletes every cached picture. Distinct
            // runs before ToDictionary, which would otherwise throw on a repeated id.
            var requiredPictureIds = parameter?.Assets?.SelectMany(p => p.AssetPictures)
                .Where(p => p != null && !string.IsNullOrEmpty(p.UniqueId))
                .Select(p => p.UniqueId)
                .Distinct()
                .ToDictionary(p => p);
            if (requiredPictureIds != null)
            {
                var allPictures = await _pictureCacheRepo.GetAllAsync();
                // Example: with cached ids A, B and C and assets referencing A and C, only B is
                // removed.
                var uselessPictures = allPictures.Where(p => !requiredPictureIds.ContainsKey(p.UniqueId));
                foreach (var uselessPicture in uselessPictures)
                {
                    await RemovePictureAsync(uselessPicture);
                }
            }
        }

        public void Stop()
        {
        }

        private async Task RemovePictureAsync(AssetPictureResponse picture)
        {
            // Each stored size variant has its own file.
            foreach (var path in picture.PicturePath)
            {
                await FileUtils.DeleteFileAsync(path.Path);
            }
            await _pictureCacheRepo.DeleteByKeyAsync(picture.UniqueId);
        }
    }
}
