/*
 * Repository for asset types that adds nothing to the generic SqlRepository except its mapping
 * profile, a two-way map between AssetType and its AssetTypeDb row, used for every read and write.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class AssetTypeRepository : SqlRepository<AssetType, AssetTypeDb>
    {
        #region Overriding

        protected override Profile ProvideMapProfile()
        {
            return new AssetTypeMapProfile();
        }

        #endregion
    }

    internal class AssetTypeMapProfile : Profile
    {
        public AssetTypeMapProfile()
        {
            CreateMap<AssetType, AssetTypeDb>().CreateMapExt(reverseMap: true);
        }
    }
}
