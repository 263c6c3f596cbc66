/*
 * Temperature health flags plus a nullable skin temperature float with no stated unit.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class TemperatureSelfTestModel
    {
        public TemperatureSelfTestHealthModel health { get; set; } // required
        public float? skinTemperature { get; set; } // required
    }
}
