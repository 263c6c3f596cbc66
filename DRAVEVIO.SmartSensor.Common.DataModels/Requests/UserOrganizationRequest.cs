using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Structure used to create a new organization.
    /// </summary>
    public class UserOrganizationRequest
    {
        /// <summary>
        /// Name of the organization.
        /// </summary>
        [Required]
        public string OrganizationName { get; set; }
    }
}
