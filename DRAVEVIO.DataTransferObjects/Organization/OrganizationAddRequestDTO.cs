using DRAVEVIO.DataTransferObjects.User;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    /// <summary>
    /// A null userEmail fails only [Required], since the EmailAddress check passes null; malformed
    /// text fails with its message.
    /// </summary>
    public class OrganizationAddRequestDTO : UserOrganizationRequestDTO
    {
        /// <summary>
        /// New organization's initial admin user's email address
        /// </summary>
        [Required]
        [EmailAddress(ErrorMessage = "Not a valid email")]
        public string userEmail { get; set; }
    }
}
