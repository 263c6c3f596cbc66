/*
 * Adds basic, trial and lifetime flags to the subscription level; the sensor's active subscription
 * view extends it.
 */
namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class SubscriptionResponseDTO : SubscriptionBaseDTO
    {
        public bool isBasicSubscription { get; set; }
        public bool isTrialSubscription { get; set; }
        public bool isLifetimeSubscription { get; set; }
    }
}
