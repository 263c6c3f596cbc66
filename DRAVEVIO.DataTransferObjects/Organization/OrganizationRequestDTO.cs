namespace DRAVEVIO.DataTransferObjects.Organization
{
    /// <summary>
    /// Non-nullable, so an omitted responsible user ID arrives as 0.
    /// </summary>
    public class OrganizationRequestDTO : OrganizationBaseDTO
    {
        /// <summary>
        /// Trusted group responsible userId
        /// </summary>
        public int trustedGroupResponsibleUserID { get; set; }

    }
}
