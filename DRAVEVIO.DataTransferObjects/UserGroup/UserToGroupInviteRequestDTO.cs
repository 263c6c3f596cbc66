using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    /// <summary>
    /// Derives from the asset-group add request, not UserToGroupAddRequestDTO, so it carries
    /// userGroupID rather than userID.
    /// </summary>
    public class UserToGroupInviteRequestDTO : UserGroupToAssetGroupAddRequestDTO
    {
        // invitee is assigned to user group and role in base DTO

        [Required]
        public string userName { get; set; } // invitee email address

        [Required]
        public int organizationID { get; set; } // invitee organization ID
    }
}
