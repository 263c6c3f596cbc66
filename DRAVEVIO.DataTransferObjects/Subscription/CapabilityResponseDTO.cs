/*
 * Adds the numeric capability ID to the required name and code.
 */
namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class CapabilityResponseDTO : CapabilityBaseDTO
    {
        public int capabilityID { get; set; }
    }
}
