/*
 * Sends only the inherited required group name, at most 100 characters.
 */
namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    public class UserGroupRequestDTO : UserGroupBaseDTO
    {
    } 
}
