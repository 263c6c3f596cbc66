using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// Only apiKey is Required; a missing deviceUID still passes validation.
    /// </summary>
    public class ApiKeyLoginRequestDTO : BaseDTO
    {
        [Required]
        public string apiKey { get; set; }

        /// <summary>
        /// Unique device ID for displaying device name.
        /// </summary>
        public string deviceUID { get; set; }
    }
}
