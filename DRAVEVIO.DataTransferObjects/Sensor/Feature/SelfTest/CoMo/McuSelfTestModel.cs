/*
 * MCU health flags plus a nullable measured temperature float with no stated unit.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class McuSelfTestModel
    {
        public McuSelfTestHealthModel health { get; set; } // required
        public float? measureTemperature { get; set; } // required
    }
}
