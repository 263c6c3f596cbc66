using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    /// <summary>
    /// Base for add requests and responses, so both require the group name.
    /// </summary>
    public abstract class ApiGroupBaseDTO : BaseDTO
    {
        /// <summary>
        /// Friendly name for API Group
        /// </summary>
        [Required]
        public string apiGroupName { get; set; }
    }
}
