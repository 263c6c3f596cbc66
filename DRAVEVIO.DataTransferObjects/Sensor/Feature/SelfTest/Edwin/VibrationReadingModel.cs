/*
 * Nullable counts of vibration readings that failed, succeeded or timed out, the same shape as
 * TemperatureReadingModel.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.Edwin
{
    public class VibrationReadingModel
    {
        public uint? failedReadings { get; set; }
        public uint? successfullReadings { get; set; }
        public uint? timeoutReadings { get; set; }
    }
}
