using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Service;
using System.Net.Http;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    /// Api for device registration
    /// </summary>
    public class DeviceApi : BaseApi<IDeviceApi>
    {
        /// <summary>
        /// Request the latest application version from server
        /// </summary>
        /// <param name="platform">Platofrm of the application</param>
        /// <param name="currentAppVersion">Current version of the application</param>
        /// <returns>Response of the version of the latest application if any updates present</returns>
        public static IApiCall<ApplicationUpdateResponse> GetLatestAppVersion(string platform, string currentAppVersion)
        {
            return CreateApiCall(async () =>
            {
                // Platform and version are passed to the service unchecked. Any validation happens
                // outside this method.
                var responseDto = await Api.GetLatestAppVersionAsync(platform, currentAppVersion);
                return Map<ApplicationUpdateResponse>(responseDto);
            });
        }

        /// <summary>
        /// Get configuration for device
        /// </summary>
        /// <param name="deviceuid">Device unique id</param>
        /// <returns>Device configuration response</returns>
        public static IApiCall<DeviceConfigurationResponse> GetConfiguration(string deviceuid)
        {
            return CreateApiCall(async () =>
            {
                // The device uid goes to the service as given, with no empty or null check here.
                var responseDto = await Api.GetConfigurationAsync(deviceuid);
                return Map<DeviceConfigurationResponse>(responseDto);
            });
        }

        /// <summary>
        /// Register device by ID
        /// </summary>
        /// <param name="request">Request containing unique device ID and first password</param>
        /// <returns>TRUE if device was registered, false otherwise</returns>
        public static IApiCall<bool> RegisterDevice(DeviceRegisterRequest request)
        {
            return CreateApiCall(async () =>
            {
                var requestDto = Map<DeviceRegisterRequestDTO>(request);
                await Api.RegisterDeviceAsync(requestDto);
                // True is returned only after RegisterDeviceAsync completes. This method never
                // returns false, so a failed request reaches the caller only as an exception from
                // the await.
                return true;
            });
        }

        /// <summary>
        /// Uploads current device configuration properties
        /// </summary>
        /// <param name="deviceuid">Device unique id</param>
        /// <param name="deviceType">Device type</param> 
        /// <param name="deviceCategory">Device category</param> 
        /// <param name="configurationProperties">List of configuration properties</param>
        /// <returns>TRUE if device configuration properties were uploaded, false otherwise</returns>
        public static IApiCall<bool> UploadDeviceConfigurationProperties(string deviceuid, int deviceType, int deviceCategory, List<DeviceConfigurationProperty> configurationProperties)
        {
            return CreateApiCall(async () =>
            {
                // The list is mapped element by element through the DeviceConfigurationProperty to
                // DevicePropertyDTO map in DeviceApiProfile. Without that map this line fails.
                var requestDto = Map<List<DevicePropertyDTO>>(configurationProperties);
                await Api.UploadDeviceConfigurationPropertiesAsync(deviceuid, deviceType, deviceCategory, requestDto);
                // As with RegisterDevice, a result of true means only that the upload call
                // returned without throwing.
                return true;
            });
        }

        /// <summary>
        /// Specifies mapping profile for current API
        /// </summary>
        /// <returns></returns>
        protected override Profile ProvideMapProfile()
        {
            return new DeviceApiProfile();
        }
    }
}
