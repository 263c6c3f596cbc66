using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Structure used to link a user to an organization, multiple users can be linked to an organization.
    /// </summary>
    public class UserOrganizationReferenceRequest
    {
        /// <summary>
        /// Email address of the user.
        /// </summary>
        [Required]
        public string EmailAddress { get; set; }
    }
}
