using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// User settings returned as one object. The lists and UserLanguage have no initializer, so
    /// they may be null rather than empty and must be checked before iterating.
    /// </summary>
    public class UserProfileResponse
    {
        public IList<UserMeasurementUnitResponse> UserMeasurementUnits { get; set; }
        public UserLanguageResponse UserLanguage { get; set; }
        public DateTime? ManagedUserRequestTimestamp { get; set; }
        public bool DisableNotifications { get; set; }
        public bool UseReducedSizeForPictures { get; set; }
        public IList<BroadcastMessageResponse> BroadcastMessages { get; set; }
        public IList<UserLandingPageResponse> LandingPages { get; set; }
    }
}
