/*
 * Capability response plus its description and the list of API groups linked to it.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class CapabilityExtendedResponseDTO : CapabilityResponseDTO
    {
        public string description { get; set; }
        public IList<ApiGroupResponseDTO> apiGroups { get; set; }
    }
}
