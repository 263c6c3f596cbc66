using System;
using System.Collections.Generic;
using Refit;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.AssetType;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Apis for asset Type
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IAssetTypeApi
    {
        /// <summary>
        /// Fetches the asset types asynchronous.
        /// </summary>
        [Get("/AssetType")]
        Task<List<AssetTypeDTO>> GetAssetTypesAsync();

        /// <summary>
        /// Fetches the package drop down list and its master data .
        /// </summary>
        [Get("/AssetType/PackageDrop")]
        Task<PackageDropDTO> GetPackageDropAsync();

    }
}
