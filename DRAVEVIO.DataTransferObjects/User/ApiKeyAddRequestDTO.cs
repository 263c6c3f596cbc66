/*
 * Creates an API key from a required name and a value of exactly 64 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class ApiKeyAddRequestDTO : ApiKeyBaseDTO
    {
        [Required]
        [MaxLength(64)]
        [MinLength(64)]
        public string value { get; set; }
    }
}
