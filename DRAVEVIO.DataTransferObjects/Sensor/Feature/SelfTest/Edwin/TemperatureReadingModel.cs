/*
 * Nullable counts of temperature readings that failed, succeeded or timed out.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.Edwin
{
    public class TemperatureReadingModel
    {
        public uint? failedReadings { get; set; }
        public uint? successfullReadings { get; set; }
        public uint? timeoutReadings { get; set; }
    }
}
