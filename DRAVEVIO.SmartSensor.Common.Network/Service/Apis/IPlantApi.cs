using System.Collections.Generic;
using Refit;
using DRAVEVIO.DataTransferObjects.Plant;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Plant APIs. Every call sends the bearer authorization header. Only the call that returns
    /// plants with health state also sends the APP_ListPlantsOnMap feature code.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IPlantApi
    {
        /// <summary>
        /// Gets a list of plants based on organizationId.
        /// </summary>
        /// <param name="organizationId">organizationID.</param>
        [Get("/Plant")]
        Task<List<PlantResponseDTO>> GetPlantListAsync(int? organizationId);

        /// <summary>
        /// Gets a list of plants based on organizationId with calculated health state attached.
        /// </summary>
        /// <param name="organizationId">organizationID.</param>
        [Get("/Plant/Health")]
        [Headers("FeatureCode: APP_ListPlantsOnMap")]
        Task<List<PlantWithHealthResponseDTO>> GetPlantListWithHealthAsync(int? organizationId);

        /// <summary>
        /// Adds a new plant.
        /// </summary>
        [Post("/Plant")]
        Task<PlantResponseDTO> AddPlantAsync(PlantAddRequestDTO request);
    }
}
