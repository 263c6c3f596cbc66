/*
 * Requests a count of activation codes for a required subscription level, with a duration in
 * months and an optional marketplace order.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class ActivationCodeAddRequestDTO : ActivationCodeBaseDTO
    {
        public int numberOfCodesToBeCreated;
        [Required]
        public int subscriptionLevelID { get; set; }
        public string MarketplaceExternalOrderID { get; set; }
    }
}
