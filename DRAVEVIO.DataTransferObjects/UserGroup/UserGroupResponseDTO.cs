/*
 * Returns a user group with its ID, organization ID, main-group flag, allowManagement and an
 * optional trust flag.
 */
namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    public class UserGroupResponseDTO : UserGroupBaseDTO
    {
        public int userGroupID { get; set; }
        public bool isMainGroup { get; set; }
        public int organizationID { get; set; }
        public bool? isTrusted { get; set; } // nullable for backwards compatibility
        public bool allowManagement { get; set; }
    }
}
