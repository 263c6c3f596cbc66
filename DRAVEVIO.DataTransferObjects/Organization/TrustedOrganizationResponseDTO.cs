namespace DRAVEVIO.DataTransferObjects.Organization
{
    /// <summary>
    /// Holds a single asset group, so several groups for one organization need one instance each.
    /// </summary>
    public class TrustedOrganizationResponseDTO : BaseDTO
    {
        /// <summary>
        /// Trusted organization id
        /// </summary>
        public int trustedOrganizationID { get; set; }

        /// <summary>
        /// Trusted organization name
        /// </summary>
        public string trustedOrganizationName { get; set; }

        /// <summary>
        /// Trusted asset group ID
        /// </summary>
        public int assetGroupID { get; set; }

        /// <summary>
        /// Trusted asset group name
        /// </summary>
        public string assetGroupName { get; set; }
    }
}
