using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// Members use OAuth 2.0 snake_case parameter names. Only grant_type is Required, so which
    /// other members must be set depends on the grant type.
    /// </summary>
    public class OAuth2LoginRequestDTO : BaseDTO
    {
        /// <summary>
        /// A value of "password" or "authorization_code" or "refresh_token" or "id_token" or "access_token" or "api_key".
        /// </summary>
        [Required]
        public GrantType grant_type { get; set; }

        /// <summary>
        /// A user's email address.
        /// </summary>
        public string username { get; set; }

        /// <summary>
        /// Sent together with username for the password grant.
        /// </summary>
        public string password { get; set; }

        /// <summary>
        /// Identify the calling client, as in OAuth 2.0 client authentication.
        /// </summary>
        public string client_id { get; set; }
        public string client_secret { get; set; }

        /// <summary>
        /// In OAuth 2.0, several scopes are space-separated in one string.
        /// </summary>
        public string scope { get; set; }

        /// <summary>
        /// Authorization code exchanged under the authorization_code grant.
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// The refresh token to be used to exchange, this refresh token will be validated.
        /// </summary>
        public string refresh_token { get; set; }
        
        /// <summary>
        /// The id token to be used to exchange, this id token will be validated.
        /// </summary>
        public string id_token { get; set; }

        /// <summary>
        /// The access token to be used to exchange, this access token will be validated.
        /// </summary>
        public string access_token { get; set; }

        /// <summary>
        /// The api key for login.
        /// </summary>
        public string api_key { get; set; }

        /// <summary>
        /// Denotes the client location where the access_token (JWT) is returned. This helps to return back the data to its origin.
        /// </summary>
        public string redirect_uri { get; set; }

        /// <summary>
        /// Unique device ID for displaying device name.
        /// </summary>
        public string device_uid { get; set; }
    }
}
