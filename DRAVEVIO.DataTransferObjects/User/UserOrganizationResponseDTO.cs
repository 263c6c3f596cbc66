/*
 * Adds a nullable organization ID and a private flag to the name.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserOrganizationResponseDTO : UserOrganizationBaseDTO
    {
        public int? organizationID { get; set; }
        public bool isPrivateOrgarnization { get; set; }
    }
}
