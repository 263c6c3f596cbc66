/*
 * Builds a pump sensor's speed-sync request. It links the pump to its motor sensor by sending that
 * sensor's MAC and identifier as two features, MasterMotorMAC and MasterMotorSensorIdentifier, in
 * one request.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    public class FeatureFactoryPump : FeatureFactorySmartSensorBase
    {
        public SensorFeatureRequest BuildSyncSpeedFeature(AssetSensorResponse asset, string motorSensorMac, string motorSensorId)
        {
            return BuildFeatureRequest(asset, new Feature[] {
                Feature.Build("MasterMotorMAC", motorSensorMac),
                Feature.Build("MasterMotorSensorIdentifier", motorSensorId)
            });
        }
    }
}
