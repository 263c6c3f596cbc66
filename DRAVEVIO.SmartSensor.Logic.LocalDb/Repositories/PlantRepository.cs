/*
 * Stores plants in the local SQL store and adds one lookup that finds the plant an asset belongs
 * to. The lookup goes by numeric id when the asset has one and by unique id otherwise.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class PlantRepository : SqlRepository<PlantResponse, PlantDb>
    {
        public async Task<PlantResponse> GetPlantOfAssetAsync(AssetExtendedResponse asset)
        {
            // A null asset gives null, and no query is run.
            if (asset == null)
                return null;

            // When the asset's PlantID is 0, the plant is matched on UniqueID against
            // PlantUniqueID. An asset with PlantID 7 is matched only on PlantID 7.
            if (asset.PlantID == 0)
            {
                return await FindAsync(p => p.UniqueID ==asset.PlantUniqueID);
            }

            return await FindAsync(p => p.PlantID == asset.PlantID);
        }

        protected override Profile ProvideMapProfile()
        {
            return new PlantMapProfile();
        }
    }

    internal class PlantMapProfile : Profile
    {
        public PlantMapProfile()
        {
            this.CreateMapExt<PlantResponse, PlantDb>(true);
        }
    }
}
