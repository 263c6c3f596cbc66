/*
 * Request that requires a refresh token on top of the inherited fields.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth
{
    public class RefreshTokenRequest : LoginRequestBase
    {
        [Required]
        public string RefreshToken { get; set; }
    }
}
