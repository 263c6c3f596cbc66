/*
 * Sends a SensorSelfTest feature for an ECM drive whose value is a default-constructed object from
 * target-typed new(), so the request carries the feature name but no self-test data.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    public class FeatureFactoryEcmDrive : FeatureFactoryBase
    {
        public SensorFeatureRequest BuildSelfTestFeature(AssetSensorResponse asset)
        {
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("SensorSelfTest", new()),
            });
        }
    }
}
