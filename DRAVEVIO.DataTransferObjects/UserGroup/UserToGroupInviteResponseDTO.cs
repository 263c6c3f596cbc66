/*
 * Carries every invite request member and adds a uniqueID string.
 */
namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    public class UserToGroupInviteResponseDTO :UserToGroupInviteRequestDTO
    {
        public string uniqueID { get; set; }
    }
}
