using System;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    /// <summary>
    /// Returns the logo as a remote path, whereas the promotional update request sends base64
    /// content. The creation fields are nullable and may be absent.
    /// </summary>
    public class OrganizationResponseDTO : OrganizationBaseDTO
    {
        /// <summary>
        /// organizationID
        /// </summary>
        public int organizationID { get; set; }

        /// <summary>
        /// when it is created
        /// </summary>
        public DateTime? createdOn { get; set; }

        /// <summary>
        /// created by userId
        /// </summary>
        public int? createdByUserID { get; set; }

        /// <summary>
        /// created by username
        /// </summary>
        public string createdByUserName { get; set; }

        /// <summary> 
        /// organization promotional title
        /// </summary>
        public string promotionalTitle { get; set; }

        /// <summary>
        /// organization promotional text
        /// </summary>
        public string promotionalContent { get; set; }

        /// <summary>
        /// organization logo image remote path
        /// </summary>
        public string promotionalLogoPath { get; set; }
    }
}
