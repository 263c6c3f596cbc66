/*
 * Peak temperature with its timestamp, and nullable counts for three ranges split at 50 and 65; as
 * a uint, the peak cannot hold a negative value.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.Edwin
{
    public class TemperatureStatusModel
    {
        public uint? maxTemperature { get; set; }
        public uint? maxTemperatureTimestamp { get; set; }
        public uint? tempRangeLess50 { get; set; }
        public uint? tempRange50_65 { get; set; }
        public uint? tempRangeOver65 { get; set; }
    }
}
