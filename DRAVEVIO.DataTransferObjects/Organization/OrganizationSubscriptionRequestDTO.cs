/*
 * Subscription request with no members beyond OrganizationSubscriptionBaseDTO.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationSubscriptionRequestDTO : OrganizationSubscriptionBaseDTO
    {
    }
}
