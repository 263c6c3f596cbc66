/*
 * Root of the subscription DTOs, carrying the subscription level as a nested object.
 */
namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class SubscriptionBaseDTO : BaseDTO
    {
        public SubscriptionLevelDTO subscriptionLevel { get; set; }
    }
}
