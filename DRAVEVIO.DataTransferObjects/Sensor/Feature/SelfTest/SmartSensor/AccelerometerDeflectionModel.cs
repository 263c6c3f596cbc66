/*
 * Three float values, one per axis, for one accelerometer deflection direction.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SmartSensor
{
    public class AccelerometerDeflectionModel
    {
        public float axisX { get; set; }
        public float axisY { get; set; }
        public float axisZ { get; set; }
    }
}
