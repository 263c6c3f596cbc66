/*
 * One power-saving window: a start time kept as an unchecked string and a decimal duration.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.PowerSavingConfiguration
{
    public class PowerSavingDailyScheduleModel : BaseDTO
    {
        public string startTime { get; set; }
        public decimal duration { get; set; }
    }
}
