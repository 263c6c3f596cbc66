/*
 * Abstract base for user group DTOs with a required name of at most 100 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    public abstract class UserGroupBaseDTO : BaseDTO
    {
        [Required]
        [MaxLength(100)]
        public string userGroupName { get; set; }
    }
}
