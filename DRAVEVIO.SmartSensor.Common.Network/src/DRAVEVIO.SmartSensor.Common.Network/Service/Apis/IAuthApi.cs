using DRAVEVIO.DataTransferObjects.User;
using Refit;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// The UTC time call is anonymous. The login call posts to the OAuth2 token endpoint, which is
    /// why it declares a form-urlencoded content type instead of the JSON used elsewhere.
    /// </summary>
    public interface IAuthApi
    {
        /// <summary>
        /// Method to retrieve the current UTC time of Server
        /// </summary>
        /// <remarks>It is anonymous query</remarks>
        /// <returns>Current time of the Server in UTC</returns>
        [Headers("Content-Type: application/json","x-client-name : app")]
        [Get("/api/v1/Auth/UTCTime")]
        Task<UTCTimeStampResponseDTO> GetUTCTimeAsync();

        /// <summary>
        /// Method to call IdentityServer to login the user
        /// </summary>
        /// <returns>Authenticated user's info</returns>
        [Headers("Content-Type: application/x-www-form-urlencoded","x-client-name : app")]
        [Post("/connect/token")]
        Task<OAuth2LoginResponseDTO> LoginBearerAsync(OAuth2LoginRequestDTO deviceLoginRequest);
    }
}
