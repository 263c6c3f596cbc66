/*
 * Stores registered assets as AssetRegisteredDb rows through the base SqlRepository, supplying
 * only the mapping profile.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class RegisteredAssetRepository : SqlRepository<AssetRegistered, AssetRegisteredDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new RegisteredAssetMapProfile();
        }
    }

    internal class RegisteredAssetMapProfile : Profile
    {
        public RegisteredAssetMapProfile()
        {
            // The type pair here is given with the database row first, which is the reverse of the
            // order used in the other profiles in these repositories.
            this.CreateMapExt<AssetRegisteredDb, AssetRegistered>(true);
        }
    }
}
