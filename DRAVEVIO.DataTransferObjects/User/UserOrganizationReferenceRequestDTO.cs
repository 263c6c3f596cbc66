/*
 * Refers to a user by a required email address string.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserOrganizationReferenceRequestDTO : BaseDTO
    {
        [Required]
        public string emailAddress { get; set; }
    }
}
