using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class LoginResponse
    {
        public DateTime? Timestamp { get; set; }
        public string AuthToken { get; set; }
        public string RefreshToken { get; set; }
        public string Scope { get; set; }
        public DateTime Expiration { get; set; }
        public int? OrganizationID { get; set; }
        public string OrganizationName { get; set; }
        public bool IsPrivateOrganization { get; set; }
        public bool IsTrustedOrganization { get; set; }
        public bool IsOrganizationAdmin { get; set; }
        public bool IsSuperAdmin { get; set; }
        /// <summary>
        /// Derived, not stored: true when either admin flag is set; declared bool? but never null,
        /// since both inputs are plain bools.
        /// </summary>
        public bool? IsAdmin => IsOrganizationAdmin || IsSuperAdmin;
        /// <summary>
        /// Derived from UserRegistrationType; only ManagedExternalUser yields true, and it never
        /// returns null.
        /// </summary>
        public bool? IsManagedUser => UserRegistrationType == UserRegistrationType.ManagedExternalUser;
        public bool IsManagedUserRequestAllowed { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public string GisNumber { get; set; }
        public UserRegistrationType UserRegistrationType { get; set; }
        public int? UserId { get; set; }
    }
}
