/*
 * Contract for converting calibrated data in both directions between a sensor-specific type and
 * SensorCalibratedData.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CalibratedData.Base
{
    using DRAVEVIO.SmartSensor.Common.DataModels.Models;

    public interface ISensorCalibratedDataMapper<TSensorData>
    {
        SensorCalibratedData Map(TSensorData data);
        TSensorData Map(SensorCalibratedData data);
    }
}
