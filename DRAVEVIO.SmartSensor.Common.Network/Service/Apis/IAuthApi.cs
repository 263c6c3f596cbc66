using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Service.Helpers;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Api for authentication
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IAuthApi
    {
        /// <summary>
        /// Requests the UTC time from the backend service.
        /// </summary>
        [Get("/Auth/UTCTime")]
        Task<UTCTimeStampResponseDTO> GetUTCTimeAsync();

        /// <summary>
        /// Logins the Bearer OAuth2 asynchronous.
        /// </summary>
        /// <param name="deviceLoginRequest">The login request.</param>
        [Post("/Auth/BearerOAuth2")]
        [DoNotLogContent]
        Task<OAuth2LoginResponseDTO> LoginBearerAsync([Body] OAuth2LoginRequestDTO deviceLoginRequest);
    }
}
