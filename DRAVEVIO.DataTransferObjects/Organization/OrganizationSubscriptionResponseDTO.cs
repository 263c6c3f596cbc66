/*
 * Subscription response that adds a configuration item string to the shared subscription fields.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationSubscriptionResponseDTO : OrganizationSubscriptionBaseDTO
    {
        /// <summary>
        /// Configuration item
        /// </summary>
        public string configurationItem { get; set; }
    }
}
