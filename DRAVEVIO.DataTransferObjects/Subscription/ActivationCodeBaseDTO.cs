/*
 * Shared base holding the required subscription duration for activation codes, counted in months.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public abstract class ActivationCodeBaseDTO : BaseDTO
    {
        [Required]
        public int subscriptionDurationMonth { get; set; }
    }
}
