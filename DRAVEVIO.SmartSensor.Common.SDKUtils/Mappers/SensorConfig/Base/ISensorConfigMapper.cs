/*
 * Contract for converting in both directions between sensor-specific configuration data and the
 * common SensorConfigData model.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig.Base
{
    using DRAVEVIO.SmartSensor.Common.DataModels.Models;

    public interface ISensorConfigMapper<TSensorData>
    {
        SensorConfigData Map(TSensorData sensorConfigData);
        TSensorData Map(SensorConfigData sensorConfigData);
    }
}
