using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base
{
    public partial class FeatureFactoryBase
    {
        protected SensorFeatureRequest BuildFeatureRequest(AssetSensorResponse asset, params Feature[] features)
        {
            // The clock is read once, so every feature without its own date gets the same
            // timestamp.
            var now = DateTime.UtcNow;
            // A null asset gives null identifiers and the default sensor type; null features give
            // a null list.
            return new SensorFeatureRequest
            {
                UniqueId = asset?.UniqueID,
                SensorIdentifier = asset?.DeviceID,
                SensorTypeId = (int)(asset?.SensorType ?? default),
                Features = features?.Select(f => new SensorFeatureValueRequest
                {
                    FeatureKey = f.Key,
                    FeatureValue = f.Value,
                    TimeStamp = f.Date ?? now
                }).ToList()
            };
        }
    }
}
