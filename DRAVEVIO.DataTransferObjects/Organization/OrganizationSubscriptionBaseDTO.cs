using DRAVEVIO.DataTransferObjects.Subscription;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    /// <summary>
    /// subscriptionDuration counts months, e.g. 12 for one year. The nested subscription may be
    /// null, and the order strings carry no length limits.
    /// </summary>
    public class OrganizationSubscriptionBaseDTO : BaseDTO
    {
        /// <summary>
        /// Organization ID 
        /// </summary>
        public int organizationID { get; set; }

        /// <summary>
        /// SubscriptionType & Sensortype
        /// </summary>
        public SubscriptionWithSensorTypeDTO subscription { get; set; }

        /// <summary>
        /// duration months
        /// </summary>
        public int subscriptionDuration { get; set; }

        /// <summary>
        /// set automaticRenewal flag
        /// </summary>
        public bool isAutomaticRenewal { get; set; }

        /// <summary>
        /// Product key
        /// </summary>
        public string productKey { get; set; }

        /// <summary>
        /// External order ID
        /// </summary>
        public string externalOrderID { get; set; }

        /// <summary>
        /// Marketplace originator URL
        /// </summary>
        public string marketplaceOriginatorUrl { get; set; }

    }
}
