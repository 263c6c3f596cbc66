/*
 * Five non-nullable flags, one per interface; an unset flag reads false and cannot be told apart
 * from a reported false.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SmartSensor
{
    public class InterfaceErrorModel
    {
        public bool MIC { get; set; }
        public bool SI7055_TEMP { get; set; }
        public bool BMC_TEMP { get; set; }
        public bool ACC { get; set; }
        public bool MAG { get; set; }
    }
}
