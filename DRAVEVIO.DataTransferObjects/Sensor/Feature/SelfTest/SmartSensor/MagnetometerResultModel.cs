/*
 * One non-nullable bool per axis; an unset axis reads false.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SmartSensor
{
    public class MagnetometerResultModel
    {
        public bool axisX { get; set; }
        public bool axisY { get; set; }
        public bool axisZ { get; set; }
    }
}
