/*
 * User group response plus a nullable role ID, role names and an isRoleInherited flag.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    public class UserGroupWithRoleResponseDTO : UserGroupResponseDTO
    {
        public int? roleID { get; set; }
        public string roleName { get; set; }
        public string roleDisplayName { get; set; }
        public bool isRoleInherited { get; set; }
    }
}
