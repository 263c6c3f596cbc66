namespace DRAVEVIO.DataTransferObjects.Organization
{
    /// <summary>
    /// The counts are plain ints that read 0 when not filled in.
    /// </summary>
    public class OrganizationWithCountResponseDTO : OrganizationResponseDTO
    {
        /// <summary>
        /// count of organizations's assets
        /// </summary>
        public int assetCount { get; set; }

        /// <summary>
        /// count of organization's users
        /// </summary>
        public int userCount { get; set; }
    }
}
