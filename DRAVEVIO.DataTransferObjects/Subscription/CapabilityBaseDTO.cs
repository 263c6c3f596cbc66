using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    /// <summary>
    /// Not abstract, unlike most base DTOs here, so it can be instantiated directly.
    /// </summary>
    public class CapabilityBaseDTO : BaseDTO
    {
        /// <summary>
        /// Friendly name for the capability
        /// </summary>
        [Required]
        public string capabilityName { get; set; }

        /// <summary>
        /// Unique code for capability
        /// </summary>
        [Required]
        public string capabilityCode { get; set; }
    }
}
