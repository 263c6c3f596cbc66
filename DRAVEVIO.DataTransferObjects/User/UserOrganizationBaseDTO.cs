/*
 * Abstract base holding the required organization name, labelled for sensor templates with
 * sequence number 105; the request and response organization DTOs inherit it.
 */
using DRAVEVIO.DataTransferObjects.Attributes;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.User
{
    public abstract class UserOrganizationBaseDTO : BaseDTO
    {
        [Required]
        [Description("Organization Name")]
        [SensorTemplateSequenceNumber(105)]
        public string organizationName { get; set; }
    }
}
