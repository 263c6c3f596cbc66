using System.Collections.Generic;
using Refit;
using DRAVEVIO.DataTransferObjects.Asset;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Apis for asset group
    /// </summary>
    [Headers("Authorization: Bearer")]

    public interface IAssetGroupApi
    {
        /// <summary>
        /// Get asset groups.
        /// </summary>
        /// <param name="organizationId">organizationID.</param>
        [Get("/AssetGroup")]
        Task<List<AssetGroupWithCountResponseDTO>> GetAssetGroupAsync(int organizationId);
    }
}
