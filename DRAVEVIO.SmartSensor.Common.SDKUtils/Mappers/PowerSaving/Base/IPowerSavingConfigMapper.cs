/*
 * Internal, assembly-only contract for converting in both directions between a sensor-specific
 * type and PowerSavingConfig.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.PowerSaving.Base
{
    using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

    internal interface IPowerSavingConfigMapper<TSensorData>
    {
        PowerSavingConfig Map(TSensorData data);
        TSensorData Map(PowerSavingConfig config);
    }
}
