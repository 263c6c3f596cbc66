/*
 * Gathers the ten per-component self-test results of a CoMo sensor into one object. Each component
 * model has a health property of nullable flags, and most add nullable readings beside it. Any
 * component property left unset stays null, which is distinct from a component that reported no
 * fault.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class CoMoSensorSelfTestDataModel
    {
        public WhChipSelfTestModel whChipSelfTest { get; set; }
        public ExFlashSelfTestModel exFlashSelfTest { get; set; }
        public RtcSelfTestModel rtcSelfTest { get; set; }
        public McuSelfTestModel mcuSelfTest { get; set; }
        public NarrowBandAccSelfTestModel narrowBandAccSelfTest { get; set; }
        public WideBandAccSelfTestModel wideBandAccSelfTest { get; set; }
        public MagnetometerSelfTestModel magnetometerSelfTest { get; set; }
        public DigitalMicSelfTestModel digitalMicSelfTest { get; set; }
        public TemperatureSelfTestModel temperatureSelfTest { get; set; }
        public RssiSelfTestModel rssiSelfTest { get; set; }
    }
}
