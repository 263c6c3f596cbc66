/*
 * Pairs the positive and negative deflection readings, each a three-axis
 * AccelerometerDeflectionModel.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SmartSensor
{
    public class AccelerometerResultModel
    {
        public AccelerometerDeflectionModel positiveDeflection { get; set; }
        public AccelerometerDeflectionModel negativeDeflection { get; set; }
    }
}
