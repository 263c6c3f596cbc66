/*
 * Clock health flags plus a nullable unsigned 32-bit time value.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class RtcSelfTestModel
    {
        public RtcSelfTestHealthModel health { get; set; } // required

        public uint? comoTime { get; set; } // required
    }
}
