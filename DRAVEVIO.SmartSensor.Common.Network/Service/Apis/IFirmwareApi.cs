using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Firmware;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Service.Helpers;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Firmware API calls
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFirmwareApi
    {
        /// <summary>
        /// Get all firmware versions for specified sensor type id
        /// </summary>
        [Get("/Firmware")]
        Task<List<FirmwareResponseDTO>> GetFirmwareListAsync(int sensorTypeID);

        /// <summary>
        /// Get all firmware versions
        /// </summary>
        [Get("/Firmware/Details/")]
        Task<List<FirmwareDetailsExtendedResponseDTO>> GetAllFirmwareDetailsAsync();

        /// <summary>
        /// Get the firmware details for the specified firmware id
        /// </summary>
        [Get("/Firmware/Details/{firmwareId}")]
        Task<FirmwareDetailsResponseDTO> GetFirmwareDetailAsync(int firmwareId);

        /// <summary>
        /// Gets a firmware file as raw bytes
        /// </summary>
        [Get("/Firmware/FOTA/{firmwareId}")]
        [DoNotLogContent]
        Task<FirmwareFileResponseDTO> GetFirmwareFileAsync(int firmwareId);
    }
}
