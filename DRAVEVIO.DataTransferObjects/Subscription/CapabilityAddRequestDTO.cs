/*
 * Adds an optional description to the required capability name and code.
 */
namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class CapabilityAddRequestDTO : CapabilityBaseDTO
    {
        public string description { get; set; }
    }
}
