/*
 * One matrix row: an integer operation code, its average current in amps and a duration in
 * milliseconds.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.BatteryMatrixConfiguration
{
    public class CoMoBatteryMatrixEntryValueModel
    {
        public int Operation { get; set; }

        public float AvgCurrentAmps { get; set; }

        public ulong TimeMs { get; set; }
    }
}
