using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class TokenRefreshDTO : BaseDTO
    {
        /// <summary>
        /// Unique device ID for displaying device name.
        /// </summary>
        public string deviceUID { get; set; }

        /// <summary>
        /// Only refreshToken is Required; deviceUID may be omitted.
        /// </summary>
        [Required]
        public string refreshToken { get; set; }
    }
}
