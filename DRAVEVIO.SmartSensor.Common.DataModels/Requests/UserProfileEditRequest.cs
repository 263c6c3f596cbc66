using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{    
    /// <summary>
    /// The flags are bool?, so an unset value stays null and is kept distinct from an explicit
    /// false.
    /// </summary>
    public class UserProfileEditRequest
    {
        public IList<UserMeasurementUnitRequest> UserMeasurementUnits { get; set; }
        /// <summary>
        /// The CultureCode of the language the user has selected ("SelectedLanguageCode").
        /// </summary>
        public string SelectedLanguageCode { get; set; }
        /// <summary>
        /// Use the device's reduced photo size. Possible values:
        /// true = True
        ///false = False
        /// </summary>
        public bool? UseReducedSizeForPictures { get; set; }
        /// <summary>
        /// Disable local (in DRAVEVIO Ability Smart Sensor Mobile Application) notifications. Possible values:
        /// true = True
        ///false = False
        /// </summary>
        public bool? DisableNotifications { get; set; }

        /// <summary>
        /// Nothing here stops two entries from sharing a ConfigurationName.
        /// </summary>
        public IList<UserLandingPageRequest> LandingPages { get; set; }
    }
}
