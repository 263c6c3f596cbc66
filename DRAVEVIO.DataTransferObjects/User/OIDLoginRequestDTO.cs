/*
 * Login request with a required token and a required device UID, both strings.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class OIDLoginRequestDTO : BaseDTO
    {
        [Required]
        public string token { get; set; }

        [Required]
        public string deviceUID { get; set; }
    }
}
