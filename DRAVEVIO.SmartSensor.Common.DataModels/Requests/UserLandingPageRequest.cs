using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Both fields are optional; LandingPageID is a plain int, so an unset value is sent as 0.
    /// </summary>
    public class UserLandingPageRequest
    {
        /// <summary>
        /// Default userPreferenceConfiguration to be displayed in DRAVEVIO Ability Smart Sensor Mobile Application
        /// </summary>
        public string ConfigurationName { get; set; }
        /// <summary>
        /// Appropriate ID of the default landing page to display
        /// </summary>
        public int LandingPageID { get; set; }
    }
}
