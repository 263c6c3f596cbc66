/*
 * Subscription response with the list of capabilities the subscription includes.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class SubscriptionExtendedResponseDTO : SubscriptionResponseDTO
    {
        public IList<CapabilityResponseDTO> capabilities { get; set; }
    }
}
