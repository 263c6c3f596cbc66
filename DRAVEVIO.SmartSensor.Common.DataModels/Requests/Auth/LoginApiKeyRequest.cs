/*
 * Login request that requires an API key on top of the inherited fields.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth
{
    public class LoginApiKeyRequest : LoginRequestBase
    {
        [Required]
        public string ApiKey { get; set; }
    }
}
