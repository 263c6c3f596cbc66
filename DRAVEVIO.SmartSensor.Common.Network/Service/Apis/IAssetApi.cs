using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Sensor;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Interface containing all external API method signatures for Asset metadata
    /// </summary>
    public interface IAssetApi
    {
        /// <summary>
        /// Method to retrieve Asset Data list
        /// </summary>
        /// <param name="organizationId">Selected organization</param>
        /// <returns>List of Assets</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v1/Assets")]
        Task<List<AssetExtendedResponseDTO>> GetAssetsAsync(int? organizationId);

        /// <summary>
        /// Method to retrieve light asset's data list
        /// </summary>
        /// <param name="organizationId">Selected organization</param>
        /// <returns>List of Assets</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v2/assets")]
        Task<List<AssetResponseDTO>> GetAssetsListAsync(int? organizationId);

        /// <summary>
        /// Method to retrieve Assets including health and sensor meta data list
        /// </summary>
        /// <param name="organizationId">Selected organization</param>
        /// <returns>List of Assets</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v1/AssetsWithHealthInfo")]
        Task<List<AssetWithHealthResponseDTO>> GetAssetsWithHealthAsync(int? organizationId);

        /// <summary>
        /// Method to add a new Asset to the selected Group
        /// </summary>
        /// <param name="addAssetRequest">Add Asset request model</param>
        /// <returns>Added Asset</returns>
        [Headers("x-client-name : app")]
        [Post("/api/v3/assets")]
        Task<AssetExtendedResponseDTO> AddAssetAsync(AssetAddRequestDTO addAssetRequest);

        /// <summary>
        /// Method to return registered assets based on role e.g. customer (same org) or commissioner (all orgs).
        /// </summary>
        /// <param name="organizationId">Selected organization</param>
        /// <returns>List of Assets</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v1/RegisteredAssets")]
        Task<List<AssetSimpleResponseDTO>> GetRegisteredAssetsAsync(int organizationId);

        /// <summary>
        /// Method to add a new Asset picture
        /// </summary>
        /// <param name="assetId">Asset unique ID</param>
        /// <param name="picture">Image path</param>
        /// <returns>Added picture</returns>
        [Headers("x-client-name : app")]
        [Post("/api/v1/Assets/{assetID}/Pictures")]
        Task<AssetPictureResponseDTO> AddPictureAsync(int assetId, [Body] AssetPictureRequestDTO picture);

        /// <summary>
        /// Method to delete Asset picture
        /// </summary>
        /// <param name="assetId">asset id</param>
        /// <param name="uniqueID">picture unique id</param>
        [Headers("x-client-name : app")]
        [Delete("/api/v2/assets/{assetId}/picture/{uniqueID}")]
        Task DeletePictureAsync(int assetId, string uniqueID, [Query] AssetPictureType type);

        /// <summary>
        /// Method to edit an existing Asset
        /// </summary>
        /// <param name="assetID">Unique ID of Asset to edit</param>
        /// <param name="editAssetRequest">Asset details to edit</param>
        /// <returns>Edited Asset</returns>
        [Headers("x-client-name : app")]
        [Put("/api/v2/assets/{assetID}")]
        Task<AssetExtendedResponseDTO> EditAssetAsync(int assetID, [Body] AssetEditRequestDTO editAssetRequest);

        /// <summary>
        /// Method to commission unmonitored asset and monitor it
        /// </summary>
        /// <param name="assetID">Unique ID of asset</param>
        /// <param name="commissionUnmonitoredAssetRequest">commission unmonitored asset request data</param>
        /// <returns>Monitored asset</returns>
        [Headers("x-client-name : app")]
        [Put("/api/v2/assets/{assetID}/commissionunmonitored")]
        Task<AssetExtendedResponseDTO> CommissionUnmonitoredAssetAsync(int assetID, AssetAddRequestDTO commissionUnmonitoredAssetRequest);

        /// <summary>
        /// Method to add an Asset to the users list of favourites
        /// </summary>
        /// <param name="assetID">Unique ID of Asset to add to favourites</param>
        [Headers("x-client-name : app")]
        [Post("/api/v1/AssetsForUsers/{assetID}")]
        Task AddAssetToFavoriteAsync(int assetID);

        /// <summary>
        /// Method to remove an Asset from the users list of favourites
        /// </summary>
        /// <param name="assetID">Unique ID of Asset to remove from favourites</param>
        [Headers("x-client-name : app")]
        [Delete("/api/v1/AssetsForUsers/{assetID}")]
        Task RemoveAssetFromFavoriteAsync(int assetID);

        /// <summary>
        /// Method to delete the selected Asset
        /// </summary>
        /// <param name="assetID">Unique ID of Asset to delete</param>
        [Headers("x-client-name : app")]
        [Delete("/api/v2/assets/{assetID}")]
        Task DeleteAssetAsync(int assetID, [Body] AssetDeleteRequestDTO assetDeleteRequestDTO);

        /// <summary>
        /// Method to transfer Asset to a specific group of a customer user. This is supposed to be called by Comissioner or Superuser.
        /// </summary>
        /// <param name="assetId">Unique ID of Asset to transfer</param>
        /// <param name="assetToUserRequestDTO">Contains unique Id of the target user</param>
        [Headers(@"accept: application/json; api-version=2.0","x-client-name : app")]
        [Put("/api/v2/assets/{assetID}/responsibility")]
        Task TransferAssetToGroupAsync(int assetId, [Body] AssetToGroupRequestDTO assetToUserRequestDTO);

        /// <summary>
        /// Method to add label to the selected Asset
        /// </summary>
        /// <param name="assetId">Asset unique ID</param>
        /// <param name="addLabelRequestDTO">Label name</param>
        [Headers("x-client-name : app")]
        [Post("/api/v1/Labels/{assetId}")]
        Task<AssetLabelResponseDTO> AddLabelAsync(int assetId, [Body] AssetLabelAddRequestDTO addLabelRequestDTO);

        /// <summary>
        /// Method to retrieve Asset details
        /// </summary>
        /// <param name="assetId">Asset unique ID</param>
        /// <returns>Asset</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v2/Assets/{assetId}")]
        Task<AssetExtendedResponseDTO> GetAssetAsync(int assetId);

        /// <summary>
        /// Method to change Bulk and RCM sensors for an existing Asset
        /// </summary>
        /// <param name="assetId">Unique ID of Asset to edit</param>
        /// <returns>Asset</returns>
        [Headers("x-client-name : app")]
        [Put("/api/v2/assets/{assetID}/sensor")]
        Task<AssetExtendedResponseDTO> ReplaceSensorAsync(int assetId, [Body] SensorReplaceRequestDTO sensorReplaceRequestDTO);

        /// <summary>
        /// Method to get asset product info based on serial number (from asset management)
        /// </summary>
        /// <param name="serialNumber">asset serialnubmer</param>
        /// <returns>List of key values</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v1/Assets/ProductInfo/{serialNumber}")]
        Task<List<KeyValueResponseDTO>> GetAssetProductInfoAsync(string serialNumber);

        /// <summary>
        /// Method to get asset document spare part info based on serial number 
        /// </summary>
        /// <param name="serialNumber">asset serialnubmer</param>
        /// <returns>List of spare parts</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v1/Assets/SparePartsInfo/{serialNumber}")]
        Task<List<SparePartItemDTO>> GetAssetSparePartsInfoAsync(string serialNumber);

        /// <summary>
        /// Logged in account takes responsibility to the asset(s)
        /// </summary>
        /// <param name="assetID">Target asset ID</param>
        [Headers("x-client-name : app")]
        [Put("/api/v2/assets/{assetID}/responsibility/me")]
        Task TakeResponsibilityAsync(int assetID);

        /// <summary>
        /// Method to get Assets that contains certain bearing product number
        /// </summary>
        /// <param name="bearingPartNumber">Bearing product number</param>
        /// <returns>Asset data with bearing data</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v1/Assets/Bearing/{bearingPartNumber}")]
        Task<BearingDataResponseDTO> GetBearingDataAsync(string bearingPartNumber);

        /// <summary>
        /// Method to update firmware version for sensor
        /// </summary>
        /// <param name="assetID">Unique ID of Asset to edit</param>
        /// <param name="firmwareVersion">Firmware version number</param>
        /// <returns>Firmware update result</returns>
        [Headers("x-client-name : app")]
        [Put("/api/v2/assets/{assetID}/firmware")]
        Task<FirmwareUpdateResponseDTO> UpdateFirmwareVersionAsync(int assetID, [Body] string firmwareVersion);

        /// <summary>
        /// Method to get Asset details based on sensor id
        /// </summary>
        /// <param name="sensorId">sensor unique ID</param>
        /// <returns>Asset</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v3/Assets/sensors/{sensorId}")]
        Task<AssetSensorResponseDTO> GetAssetAsync(string sensorId);

        /// <summary>
        /// Unlike the other lookups, this one is a POST so the sensor identifiers travel in the
        /// JSON body and the list length is not limited by URL size. Only sensorTypeId goes into
        /// the query string. This overloads GetAssetsAsync(int?), which takes the organization
        /// instead, so adding or removing a parameter on either signature can change which overload
        /// a call site binds to. Likewise GetAssetAsync(string) above looks an asset up by sensor
        /// ID while GetAssetAsync(int) takes the asset ID. Every method in this interface sends the
        /// same x-client-name header, so a new endpoint should carry it too.
        /// </summary>
        [Headers("x-client-name : app")]
        [Post("/api/v3/Assets/sensors/list")]
        Task<List<AssetSensorResponseDTO>> GetAssetsAsync([Query] int? sensorTypeId, [Body] List<string> sensorIdentifiers);
    }
}
