/*
 * Pairs the required user ID from its base with a required role ID.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    public class UserToGroupAddRequestDTO : UserToGroupRemoveRequestDTO
    {
        [Required]
        public int roleID { get; set; }
    }
}
