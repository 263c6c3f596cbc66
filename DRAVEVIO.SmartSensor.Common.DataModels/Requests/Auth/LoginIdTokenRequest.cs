/*
 * Login request that requires an identity token on top of the inherited fields.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth
{
    public class LoginIdTokenRequest : LoginRequestBase
    {
        [Required]
        public string IdToken { get; set; }
    }
}
