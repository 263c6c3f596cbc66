/*
 * Declares the Refit client for finding nearby sites: one GET call that puts latitude and
 * longitude into the URL path and returns plant DTOs.
 */
using DRAVEVIO.DataTransferObjects.Plant;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public interface ISiteApi
    {
        [Get("/Plant/GetNearBySiteAssets/{latitude}/{longitude}")]
        Task<List<PlantResponseDTO>> GetNearbySiteListAsync(string latitude, string longitude);
    }
}
