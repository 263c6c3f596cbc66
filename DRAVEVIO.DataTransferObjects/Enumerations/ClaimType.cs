using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining valid claim types which are used in API service.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ClaimType
    {
        /// <summary>
        /// The first name
        /// </summary>
        FirstName = 1,

        /// <summary>
        /// The country
        /// </summary>
        Country = 2,

        /// <summary>
        /// The gis number
        /// </summary>
        GISNumber = 3,

        /// <summary>
        /// The identifier token
        /// </summary>
        IDToken = 4,

        /// <summary>
        /// The is managed user request allowed
        /// </summary>
        IsManagedUserRequestAllowed = 5,

        /// <summary>
        /// The is organization administrator
        /// </summary>
        IsOrganizationAdmin = 6,

        /// <summary>
        /// The is private organization
        /// </summary>
        IsPrivateOrganization = 7,

        /// <summary>
        /// The is super administrator
        /// </summary>
        IsSuperAdmin = 8,

        /// <summary>
        /// The is trusted organization
        /// </summary>
        IsTrustedOrganization = 9,

        /// <summary>
        /// The last name
        /// </summary>
        LastName = 10,

        /// <summary>
        /// The organization identifier
        /// </summary>
        OrganizationID = 11,

        /// <summary>
        /// The organization name
        /// </summary>
        OrganizationName = 12,

        /// <summary>
        /// The user identifier
        /// </summary>
        UserID = 13,

        /// <summary>
        /// The user name
        /// </summary>
        UserName = 14,

        /// <summary>
        /// The user registration type
        /// </summary>
        UserRegistrationType = 15,

        /// <summary>
        /// The Admin role type
        /// </summary>
        AdminRoleType = 16
    }
}
