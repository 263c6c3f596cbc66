/*
 * Sends only the inherited required organization name, adding no members.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserOrganizationRequestDTO : UserOrganizationBaseDTO
    {
    }
}
