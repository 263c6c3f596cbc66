/*
 * Adds a required role ID to the required user group ID; the invite request extends this type.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    public class UserGroupToAssetGroupAddRequestDTO : UserGroupToAssetGroupRemoveRequestDTO
    {
        [Required]
        public int roleID { get; set; }
    }
}
