/*
 * RSSI self-test result: health flags plus two nullable signed-byte readings, each limited to the
 * range -128 to 127.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class RssiSelfTestModel
    {
        public RssiSelfTestHealthModel health { get; set; } // required

        public sbyte? coMoFetchedRSSIdBm { get; set; } // required
        public sbyte? coMoFetchedRSSIChannelIndexdBm { get; set; } // required
    }
}
