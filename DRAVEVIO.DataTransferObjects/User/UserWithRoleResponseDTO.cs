/*
 * User response plus role ID, names and RoleType, the same role members that RoleResponseDTO
 * holds.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserWithRoleResponseDTO : UserResponseDTO
    {
        public int? roleID { get; set; }        
        public string roleName { get; set; }
        public string roleDisplayName { get; set; }
        public RoleType roleType { get; set; }
    }
}
