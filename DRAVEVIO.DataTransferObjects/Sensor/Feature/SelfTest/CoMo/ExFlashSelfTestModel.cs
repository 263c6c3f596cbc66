/*
 * Carries only the flash health flags; this test has no readings.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class ExFlashSelfTestModel
    {
        public ExFlashSelfTestHealthModel health { get; set; } // required
    }
}
