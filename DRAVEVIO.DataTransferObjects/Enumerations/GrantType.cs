using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining valid grant types.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GrantType
    {
        /// <summary>
        /// The password
        /// </summary>
        password,

        /// <summary>
        /// The authorization code
        /// </summary>
        authorization_code,

        /// <summary>
        /// The refresh token
        /// </summary>
        refresh_token,

        /// <summary>
        /// The client credentials
        /// </summary>
        client_credentials,

        /// <summary>
        /// The identifier token
        /// </summary>
        id_token,

        /// <summary>
        /// The access token
        /// </summary>
        access_token,

        /// <summary>
        /// The api_key
        /// </summary>
        api_key
    }
}
