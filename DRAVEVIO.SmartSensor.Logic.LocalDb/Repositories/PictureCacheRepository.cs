/*
 * Caches asset pictures in the local SQL store, using the base SqlRepository for storage and a
 * profile that maps AssetPictureResponse to AssetPictureDb rows.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class PictureCacheRepository : SqlRepository<AssetPictureResponse, AssetPictureDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new PictureMapProfile();
        }
    }

    /// <summary>
    /// This profile holds the single picture mapping that the repository supplies to its base
    /// class.
    /// </summary>
    internal class PictureMapProfile : Profile
    {
        public PictureMapProfile()
        {
            this.CreateMapExt<AssetPictureResponse, AssetPictureDb>(true);
        }
    }
}
