/*
 * Names a user group by a required ID; the add request extends it with a role.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    public class UserGroupToAssetGroupRemoveRequestDTO : BaseDTO
    {
        [Required]
        public int userGroupID { get; set; }
    }
}
