/*
 * Microphone self-test result: health flags, an RMS float and 16-bit min, max and average, all
 * nullable so a missing reading stays null rather than zero.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class DigitalMicSelfTestModel
    {
        public DigitalMicSelfTestHealthModel health { get; set; } // required
        public float? rms { get; set; } // required
        public short? min { get; set; } // required
        public short? max { get; set; } // required
        public short? average { get; set; } // required
    }
}
