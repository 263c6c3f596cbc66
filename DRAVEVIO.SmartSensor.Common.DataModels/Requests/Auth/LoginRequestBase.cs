using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth
{
    /// <summary>
    /// Shared login fields. Validation rejects a missing ClientId and a DeviceUid longer than 40
    /// characters; a null DeviceUid passes.
    /// </summary>
    public class LoginRequestBase
    {
        /// <summary>
        /// Represent the unique device identifier of the Mobile Phone
        /// </summary>
        [StringLength(40)]
        public string DeviceUid { get; set; }
        /// <summary>
        /// This is used to identify the application
        /// </summary>
        [Required]
        public string ClientId { get; set; }
    }
}
