/*
 * Pairs a subscription level with a list of sensor types held in sensorType.
 */
using DRAVEVIO.DataTransferObjects.SensorType;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class SubscriptionWithSensorTypeDTO : SubscriptionBaseDTO
    {
        public IList<SensorTypeDTO> sensorType { get; set; }
    }
}
