using DRAVEVIO.DataTransferObjects.AssetType;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Both calls take no parameters. The package drop returns the bearing, timezone and sensor
    /// type lists in a single response, so no separate requests are needed for each.
    /// </summary>
    public interface IAssetTypeApi
    {
        /// <summary>
        /// Method to retrieve authorized Asset types
        /// </summary>
        /// <returns>List of AssetTypes</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v2/AssetTypes")]
        Task<List<AssetTypeDTO>> GetAssetTypesAsync();

        /// <summary>
        ///  Method to retrieve Package Drop which holds lists of Bearings, Timezones, SensorTypes
        /// </summary>
        /// <returns>Object Containing Bearings, Timezones and SensorTypes </returns>
        [Headers("x-client-name : app")]
        [Get("/api/v1/AssetTypes/PackageDrop")]
        Task<PackageDropDTO> GetPackageDropAsync();
    }
}
