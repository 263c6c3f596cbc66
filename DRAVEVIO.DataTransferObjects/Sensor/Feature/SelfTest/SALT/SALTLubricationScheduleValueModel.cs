/*
 * Two bytes, a recurrence and a time value, each limited to 0 through 255.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SALT
{
    public class SALTLubricationScheduleValueModel
    {
        public byte LubricationRecurrence { get; set; }
        public byte TimeValue { get; set; }
    }
}
