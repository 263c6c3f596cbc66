/*
 * Shared base giving each API key DTO its required name.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class ApiKeyBaseDTO : BaseDTO
    {
        [Required]
        public string name { get; set; } 
    }
}
