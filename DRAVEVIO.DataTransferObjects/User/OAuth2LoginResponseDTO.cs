using DRAVEVIO.DataTransferObjects.Enumerations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// Member names follow the OAuth 2.0 token response, extended with api_url, timestamp and
    /// user_claims. expires_in is a duration in seconds, e.g. 3600 means one hour after issue;
    /// timestamp is nullable and may be absent.
    /// </summary>
    public class OAuth2LoginResponseDTO : BaseDTO
    {
        /// <summary>
        /// The Access Token JWT
        /// </summary>
        public string access_token { get; set; }

        /// <summary>
        /// A refresh token that can be used to get an updated access token without having to authenticate again
        /// </summary>
        public string refresh_token { get; set; }

        /// <summary>
        /// A value of "bearer"
        /// </summary>
        public string token_type { get; set; }

        /// <summary>
        /// The expiration duration (in seconds) of the Bearer Access Token
        /// </summary>
        public int expires_in { get; set; }

        /// <summary>
        /// The API URL where the Access Token should be used
        /// </summary>
        public string api_url { get; set; }

        /// <summary>
        /// The Granted Scopes
        /// </summary>
        public string scope { get; set; }

        /// <summary>
        /// The token id from external IP
        /// </summary>
        public string id_token { get; set; }

        /// <summary>
        /// Timestamp at the time of Login
        /// </summary>
        public DateTime? timestamp { get; set; }

        /// <summary>
        /// Claims information from Access Token JWT
        /// </summary>
        public IDictionary<ClaimType,object> user_claims { get; set; }
    }
}
