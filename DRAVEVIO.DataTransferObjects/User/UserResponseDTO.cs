/*
 * Returns a user's ID, user name, names and email, with the organization nested as a
 * UserOrganizationResponseDTO; the role variant extends it.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserResponseDTO: BaseDTO
    {
        public int userID { get; set; }
        public string userName { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string UserEmail { get; set; }
        public UserOrganizationResponseDTO organization { get; set; }
    }
}
