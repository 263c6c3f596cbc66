using DRAVEVIO.DataTransferObjects.Broadcast;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// Unlike the request, the flags are plain bools and read false when unset. userLanguage
    /// returns the language code with its display name instead of the request's
    /// selectedLanguageCode. The lists may be null, and managedUserRequestTimestamp is nullable.
    /// </summary>
    public class UserProfileResponseDTO : BaseDTO
    {
        /// <summary>
        /// List of measurement units with their corresponding measurement unit standards
        /// </summary>
        public IList<UserMeasurementUnitResponseDTO> userMeasurementUnits { get; set; }

        /// <summary>
        /// returns the user's preferred application locale
        /// </summary>
        public UserLanguageResponseDTO userLanguage { get; set; }

        /// <summary>
        /// returns the managed user request timestamp with Organization
        /// </summary>
        public DateTime? managedUserRequestTimestamp { get; set; }

        /// <summary>
        /// returns the bool flag determining, whether the notifications should be disabled or not for the user.
        /// </summary>
        public bool disableNotifications { get; set; }

        /// <summary>
        /// returns the bool flag determining, whether the pictures should be used at reduced size. 
        /// </summary>
        public bool useReducedSizeForPictures { get; set; }

        /// <summary>
        /// The total broadcast messages which has both Application Errorand General Errormessages.
        /// </summary>
        public IList<BroadcastMessageResponseDTO> broadcastMessages { get; set; }

        /// <summary>
        /// user's list of available landing pages
        /// </summary>
        public IList<UserLandingPageResponseDTO> landingPages { get; set; }
    }
}
