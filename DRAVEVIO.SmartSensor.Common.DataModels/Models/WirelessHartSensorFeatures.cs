/*
 * Keeps only the three wireless network feature keys and exposes each as a typed property. The
 * filtering constructor throws on a null source because of the Where call.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class WirelessHartSensorFeatures : SensorFeatureSetBase
    {
        public WirelessHartSensorFeatures()
        {
        }

        public WirelessHartSensorFeatures(IEnumerable<SensorFeatureValueRequest> sensorFeatures)
            : base(sensorFeatures.Where(f => IsWirelessHartFeature(f)))
        {
        }

        /// <summary>
        /// Only a stored double is read back, so a value held as another numeric type reads as
        /// null.
        /// </summary>
        public double? WHNetworkID { get => Get<double?>("WirelessHART"); set => Set("WirelessHART", value); }
        public string WHNetworkJoinKey { get => Get<string>("JoinKey"); set => Set("JoinKey", value); }
        public string WHNetworkTagName { get => Get<string>("TagName"); set => Set("TagName", value); }

        /// <summary>
        /// The names are compared exactly, so a key in a different case is excluded.
        /// </summary>
        public static bool IsWirelessHartFeature(SensorFeatureValueRequest sensorFeature)
        {
            return sensorFeature.FeatureKey == "WirelessHART" 
                || sensorFeature.FeatureKey == "JoinKey"
                || sensorFeature.FeatureKey == "TagName";
        }
    }
}
