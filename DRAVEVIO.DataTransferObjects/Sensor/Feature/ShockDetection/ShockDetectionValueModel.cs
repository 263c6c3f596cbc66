/*
 * Three accelerometer RMS floats, one per axis, for one shock detection value.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.ShockDetection
{
    public class ShockDetectionValueModel
    {
        public float accRmsX { get; set; }
        public float accRmsY { get; set; }
        public float accRmsZ { get; set; }
    }
}
