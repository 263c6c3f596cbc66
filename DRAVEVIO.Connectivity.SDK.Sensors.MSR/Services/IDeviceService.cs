/*
 * Refit client for reading device information and posting network and sensor environment settings.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services
{
    using Models.Requests;
    using Models.Responses;
    using Refit;
    using System.Threading.Tasks;

    internal interface IDeviceService
    {
        [Get("/DeviceInfo")]
        Task<MSRDeviceInfoResponse> GetDeviceInfoAsync();

        /// <summary>
        /// Returns the raw response body as a string rather than a parsed model.
        /// </summary>
        [Post("/NetworkConfiguration")]
        Task<string> SetNetworkConfigurationAsync([Body]MSRNetworkConfigurationRequest configurationRequest);

        /// <summary>
        /// A plain Task, so no response body is read.
        /// </summary>
        [Post("/SetCommonSensorEnv")]
        Task SetCommonSensorEnvironmnetAsync([Body]MSRPlatformEnvironmentRequest platformEnvironmentRequest);
    }
}
