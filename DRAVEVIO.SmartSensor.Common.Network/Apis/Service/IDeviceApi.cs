using DRAVEVIO.DataTransferObjects.Device;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis.Service
{
    /// <summary>
    /// Configuration read and upload share one route and differ only by HTTP verb.
    /// </summary>
    public interface IDeviceApi
    {
        /// <summary>
        /// The whole registration object is sent as the body; nothing is returned.
        /// </summary>
        [Post("/Device/")]
        Task RegisterDeviceAsync([Body] DeviceRegisterRequestDTO registerRequest);

        /// <summary>
        /// Neither argument appears in the route, so Refit sends both as query-string values.
        /// </summary>
        [Get("/Device/FirmwareXamarinVersion")]
        Task<ApplicationUpdateResponseDTO> GetLatestAppVersionAsync(string version, string applicationVersion);


        /// <summary>
		/// Gets the device configuration.
		/// </summary>
		/// <returns>The device configuration.</returns>
		/// <param name="deviceUID">Device identifier.</param>
		[Get("/Device/{deviceUID}/Configuration")]
        Task<DeviceConfigurationResponseDTO> GetConfigurationAsync(string deviceUID);

        /// <summary>
		/// Uploads the device configuration properties.
		/// </summary>
		/// <returns>The device configuration properties.</returns>
		/// <param name="deviceUID">Device identifier.</param>
		/// <param name="deviceTypeId">Device type identifier.</param>
		/// <param name="deviceCategoryId">Device category identifier.</param>
		/// <param name="properties">Properties.</param>
		[Put("/Device/{deviceUID}/Configuration")]
        Task UploadDeviceConfigurationPropertiesAsync(string deviceUID, int deviceTypeId, int deviceCategoryId, List<DevicePropertyDTO> properties);
    }
}
