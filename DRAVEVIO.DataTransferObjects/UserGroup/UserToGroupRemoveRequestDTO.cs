/*
 * Identifies a user by a required ID; the add request adds a role.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    public class UserToGroupRemoveRequestDTO : BaseDTO
    {
        [Required]
        public int userID { get; set; }
    }
}
