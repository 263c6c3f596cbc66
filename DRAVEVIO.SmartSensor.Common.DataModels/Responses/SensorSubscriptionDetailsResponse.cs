using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class SensorSubscriptionDetailsResponse
    {
        public SubscriptionLevel SubscriptionLevel { get; set; }
        public bool IsBasicSubscription { get; set; }
        public bool IsTrialSubscription { get; set; }
        public bool IsLifetimeSubscription { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool HasAvailableSubscriptions { get; set; }
        public string ActivationCode { get; set; }

        /// <summary>
        /// True only when EndDate is in the future and at most 30 days away. For example, 10 days
        /// left gives true, while 31 days left, a past date or a missing date gives false.
        /// </summary>
        public bool IsExpiring => EndDate.HasValue && EndDate.Value > DateTime.UtcNow && EndDate.Value - DateTime.UtcNow <= TimeSpan.FromDays(30);
    }
}
