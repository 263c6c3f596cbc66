using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// All three are [Required]; DataAnnotations validation rejects null, empty or whitespace-only
    /// values for any of them.
    /// </summary>
    public class DeviceLoginRequestDTO : BaseDTO
    {
        /// <summary>
        /// the user name of the user
        /// </summary>
        [Required]
        public string userName { get; set; }
        /// <summary>
        /// the password of the user account
        /// </summary>
        [Required]
        public string password { get; set; }
        /// <summary>
        ///  the unique identifier of the device
        /// </summary>
        [Required]
        public string deviceUID { get; set; }
    }
}
