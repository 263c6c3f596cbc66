using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class SensorFeatureValueRequest
    {
        /// <summary>
        /// Key of the sensor feature. This value has to match one of the supported features for the given sensor type.
        /// </summary>
        public string FeatureKey { get; set; }
        /// <summary>
        /// Value of the sensor feature. This should have a value that makes sense within the context of the feature key.
        /// </summary>
        public object FeatureValue { get; set; }
        /// <summary>
        /// Time stamp of when a value was recorded.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// This flag is used to hide or show the feature values depending on the value.
        /// </summary>
        public bool IsVisible { get; set; }
        public bool? EditAllowedByCurrentSubscription { get; set; }

        /// <summary>
        /// Feature name that displayed to the user in the KPI tile.
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// This field is used to group sensor features.
        /// </summary>
        public int FeatureKeySequenceNo { get; set; }

        /// <summary>
        /// Equality uses only FeatureKey and TimeStamp. Two values of one key at the same instant
        /// count as equal even when value, visibility or name differ, so sets and Distinct keep
        /// one. DateTime comparison uses ticks and ignores Kind.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as SensorFeatureValueRequest;
            return
                other != null
                && FeatureKey == other.FeatureKey
                && TimeStamp == other.TimeStamp;
        }

        /// <summary>
        /// Hashes the same two fields as Equals, keeping the two consistent; a null key contributes
        /// 0.
        /// </summary>
        public override int GetHashCode()
        {
            return (FeatureKey?.GetHashCode() ?? 0)
                   ^ TimeStamp.GetHashCode();
        }
    }
}
