/*
 * Contract for converting in both directions between sensor-specific raw data collection requests
 * and the common RawDataCollectionRequestsModel.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData.Base
{
    using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

    public interface IRawDataRequestMapper<TSensorData>
    {
        RawDataCollectionRequestsModel Map(TSensorData sensorRawDataRequest);
        TSensorData Map(RawDataCollectionRequestsModel rawDataRequest);
    }
}
