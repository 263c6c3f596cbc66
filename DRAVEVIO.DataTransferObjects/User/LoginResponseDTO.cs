/*
 * Result of a login: tokens with expiration and timestamp, user identity and registration type,
 * and the organization with its private and trusted flags. The admin flags, adminRoleType and
 * isManagedUserRequestAllowed describe the user's permissions. The IDs and dates are nullable, so
 * a response may carry none of them.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class LoginResponseDTO : BaseDTO
    {
        public int? userID { get; set; }
        public DateTime? timestamp { get; set; }
        public string authToken { get; set; }
        public string refreshToken { get; set; }
        public DateTime? expiration { get; set; }
        public int? organizationID { get; set; }
        public bool isPrivateOrganization { get; set; }
        public string organizationName { get; set; }
        public bool isSuperAdmin { get; set; }
        public string GISNumber { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string userName { get; set; }
        public UserRegistrationType userRegistrationType { get; set; }
        public bool isManagedUserRequestAllowed { get; set; }
        public bool isTrustedOrganization { get; set; }
        public bool isOrganizationAdmin { get; set; }
        public AdminRoles adminRoleType { get; set; }
    }
}
