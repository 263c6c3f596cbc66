using System;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    /// <summary>
    /// Class <c>OrganizationBaseDTO</c> models the organization controller base attributes.
    /// </summary>
    public abstract class OrganizationBaseDTO : BaseDTO
    {
        /// <summary>
        /// organization name
        /// </summary>
        [MaxLength(50)]
        public string organizationName { get; set; }

        /// <summary>
        /// isPrivateOrganization
        /// </summary>
        public bool isPrivateOrganization { get; set; }

        /// <summary>
        /// is organization sandbox? If true, the sandbox gateways and sensors can be used in this organization for testing purposes. If false the organization will be restricted to operational gateways/sensors only.
        /// </summary>
        public bool? isSandbox { get; set; }

        /// <summary>
        /// the date when the organization turned to use the sandbox gateways/sensors
        /// </summary>
        public DateTime? sandboxStartDate { get; set; }

        /// <summary>
        /// is the organization generating user registration requests, eg. expired users could request access is this is true
        /// </summary>
        public bool isManagedUserRequestAllowed { get; set; }

        /// <summary>
        /// is the organization mediates an access to an organization group (based on activated 3rd party organizations)?
        /// </summary>
        public bool? isTrustedOrganization { get; set; }

        /// <summary>
        /// is the asset types of the organization visible to the members of a trusted organization group?
        /// </summary>
        public bool? isTrustedVisible { get; set; }
    }
}
