/*
 * Adds an optional description to the required API group name for creation.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class ApiGroupAddRequestDTO : ApiGroupBaseDTO
    {
        public string description { get; set; }
    }
}
