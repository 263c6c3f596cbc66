using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    /// <summary>
    /// Base class for implementation a managing class of sensor feature keys
    /// </summary>
    public class SensorFeatureSetBase : List<SensorFeatureValueRequest>
    {
        public SensorFeatureSetBase()
        {
        }

        public SensorFeatureSetBase(IEnumerable<SensorFeatureValueRequest> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// True when any feature changed after SensorConfigData's creation
        /// </summary>
        public bool IsModifiedFlag { get; set; }

        /// <summary>
        /// Returns the first entry with an exact key match; later duplicates of that key are never
        /// read or updated.
        /// </summary>
        private SensorFeatureValueRequest GetFeature(string featureKey)
        {
            return Find(p => p.FeatureKey == featureKey);
        }

        protected T Get<T>(string featureKey)
        {
            // Returns default(T) when the key is missing or the stored value is another type, so a
            // missing float reads as 0.
            return GetFeature(featureKey)?.FeatureValue is T feature ? feature : default(T);
        }

        /// <summary>
        /// Set a feature value 
        /// </summary>
        /// <param name="featureKey">A supported feature key</param>
        /// <param name="featureValue">A value of supported type</param>
        protected void Set(string featureKey, object featureValue)
        {
            var feature = GetFeature(featureKey);

            if (feature == null)
            {
                Add(new SensorFeatureValueRequest { FeatureKey = featureKey, FeatureValue = featureValue, TimeStamp = DateTime.UtcNow });
                IsModifiedFlag = true;
            }
            else if (Get<object>(featureKey)?.Equals(featureValue) != true)
            {
                feature.FeatureValue = featureValue;
                feature.TimeStamp = DateTime.UtcNow;
                IsModifiedFlag = true;
            }
        }
    }
}
