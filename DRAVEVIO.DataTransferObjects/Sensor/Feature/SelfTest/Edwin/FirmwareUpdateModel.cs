/*
 * Two nullable counters: firmware updates started and updates that succeeded.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.Edwin
{
    public class FirmwareUpdateModel
    {
        public uint? successfulUpdates { get; set; }
        public uint? startedUpdates { get; set; }
    }
}
