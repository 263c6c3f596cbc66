/*
 * Wide-band accelerometer result: health flags, a nullable RMS float and nullable 16-bit min, max
 * and average, as one set rather than one per axis.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class WideBandAccSelfTestModel
    {
        public WideBandAccSelfTestHealthModel health { get; set; } // required

        // rms data
        public float? rms { get; set; } // required

        public short? min { get; set; } // required
        public short? max { get; set; } // required
        public short? average { get; set; } // required
    }
}
