using DRAVEVIO.DataTransferObjects.Firmware;
using Refit;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// GetFirmwareFileAsync returns JSON metadata holding a download URL and an sha256 checksum
    /// that may be absent, not the firmware bytes. Its Accept-Encoding header lets the server
    /// compress the reply, and HttpClient only decompresses when the handler has automatic
    /// decompression enabled.
    /// </summary>
    public interface IFirmwareApi
    {
        /// <summary>
        /// Method to retrieve Firmware list for to be updated asset
        /// </summary>
        /// <param name="sensorTypeID">Firmware sensor type id</param>
        /// <returns>List of Favorite and recommended Firmwares of certain sensor type</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v1/Firmware/LatestVersions/{sensorTypeID}")]
        Task<List<FirmwareResponseDTO>> GetFirmwareListAsync(int sensorTypeID);

        /// <summary>
        /// Method to retrieve all Firmwares available for update
        /// </summary>
        /// <returns>List of firmware</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v2/Firmware")]
        Task<List<FirmwareDetailsExtendedResponseDTO>> GetAllFirmwareDetailsAsync();

        /// <summary>
        /// Method to retrieve Firmware details
        /// </summary>
        /// <param name="firmwareId">Selected Firmware ID</param>
        /// <returns>Firmware details extended</returns>
        [Headers("x-client-name : app")]
        [Get("/api/v1/Firmware/{firmwareId}")]
        Task<FirmwareDetailsResponseDTO> GetFirmwareDetailAsync(int firmwareId);

        /// <summary>
        /// Method to retrieve Firmware file
        /// </summary>
        /// <param name="firmwareId">Selected Firmware ID</param>
        /// <returns>Firmware file including url link and optional sha256 checksum</returns>
        [Headers("Accept-Encoding: gzip, deflate","x-client-name : app")]
        [Get("/api/v1/Firmware/{firmwareId}/file")]
        Task<FirmwareFileResponseDTO> GetFirmwareFileAsync(int firmwareId);
    }
}
