using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class SensorDetailsResponse
    {
        public string SensorIdentifier { get; set; }
        public DateTime? CommissioningDate { get; set; }
        public List<SensorFeatureValueRequest> Features { get; set; }
        public string FirmwareVersion { get; set; }
        public HardwareRevisionResponse Hardware { get; set; }
        public List<SensorPropertyValueResponse> Properties { get; set; }
        public SensorSubscriptionDetailsResponse Subscription { get; set; }

        /// <summary>
        /// Recomputed on every read. Null when Features is null; skips null entries, null keys and
        /// unset flags; on duplicate keys the first wins, so A:true then A:false gives A=true.
        /// </summary>
        public Dictionary<string, bool> FeatureEditAllowedBySubscription =>
            Features?.Where(p => p?.FeatureKey != null && p.EditAllowedByCurrentSubscription.HasValue)
                .GroupBy(p => p.FeatureKey)
                .ToDictionary(g => g.Key, g => g.First().EditAllowedByCurrentSubscription.Value);
    }
}
