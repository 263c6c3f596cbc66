/*
 * Contract for turning sensor-specific measurement data into common MeasurementData, with the
 * asset's sensor response given as a second input.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base
{
    using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
    using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
    
    public interface IMeasurementsMapper<TSensorData>
    {
        MeasurementData Map(AssetSensorResponse asset, TSensorData measurementData);
    }
}
