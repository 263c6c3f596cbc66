/*
 * Contract for building a sensor-specific settings object from a list of sensor property values;
 * declares one direction only.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CommissioningSettings.Base
{
    using System.Collections.Generic;
    
    using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

    public interface ICommissioningSettingsMapper<TSensorData>
    {
        TSensorData Map(IList<SensorPropertyValueResponse> sensorProperties);
    }
}
