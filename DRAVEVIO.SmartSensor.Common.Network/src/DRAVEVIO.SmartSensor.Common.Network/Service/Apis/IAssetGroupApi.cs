using DRAVEVIO.DataTransferObjects.Asset;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// The organizationId parameter is not nullable, so it is always sent as a query value, unlike
    /// the nullable organization filters in IAssetApi.
    /// </summary>
    public interface IAssetGroupApi
    {
        /// <summary>
        /// Method to retrieve group list
        /// </summary>
        /// <param name="organizationId">Selected organization</param>
        /// <returns>List of grouped Assets</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v1/AssetGroup")]
        Task<List<AssetGroupWithCountResponseDTO>> GetAssetGroupAsync(int organizationId);
    }
}
