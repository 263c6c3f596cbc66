/*
 * Refit client for the device login endpoint.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services
{
    using Core.CommunicationTypes.RestApi.Models;
    using Models.Requests;
    using Models.Responses;
    using Refit;
    using System.Threading.Tasks;

    internal interface IAuthService
    {
        /// <summary>
        /// Tagged with the shared REST layer's DoNotLogContent attribute, unlike the other calls
        /// here.
        /// </summary>
        [Post("/Login")]
        [DoNotLogContent]
        Task<MSRLoginResponse> LoginAsync([Body]MSRLoginRequest loginRequest);
    }
}
