using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// userMeasurementUnits is Required, but an empty list still passes.
    /// </summary>
    public class UserProfileRequestDTO : BaseDTO
    {
        /// <summary>
        /// List of measurement units with their corresponding measurement unit standards
        /// </summary>
        [Required]
        public IList<UserMeasurementUnitRequestDTO> userMeasurementUnits { get; set; }

        /// <summary>
        /// The user's preferred application locale
        /// </summary>
        public string selectedLanguageCode { get; set; }

        /// <summary>
        /// indicates whether the user disable or enables in-app notification
        /// </summary>
        public bool? disableNotifications { get; set; }
        /// <summary>
        /// Nullable here but a plain bool in UserProfileResponseDTO; null keeps an omitted value
        /// apart from false.
        /// </summary>
        public bool? useReducedSizeForPictures { get; set; }

        /// <summary>
        /// user's list of available landing pages
        /// </summary>
        public IList<UserLandingPageRequestDTO> landingPages { get; set; }
    }
}
