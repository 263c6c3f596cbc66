/*
 * Contract for converting in both directions between sensor-specific nameplate data and the common
 * NameplateData model.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base
{
    using DRAVEVIO.SmartSensor.Common.DataModels.Models;

    public interface INameplateMapper<TSensorData>
    {
        NameplateData Map(TSensorData sensorNameplate);
        TSensorData Map(NameplateData nameplateData);
    }
}
