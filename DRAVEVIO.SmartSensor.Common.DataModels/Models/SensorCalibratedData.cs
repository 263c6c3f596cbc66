/*
 * MeasuredCurrent lives in the inherited feature list, while CalibratedSpeed and SensorData are
 * plain fields outside it.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;


namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class SensorCalibratedData : SensorFeatureSetBase
    {
        public float MeasuredCurrent { get => Get<float>("MeasuredCurrent"); set => Set("MeasuredCurrent", value); }
        public float CalibratedSpeed { get; set; }

        public object SensorData { get; set; }
    }
}
