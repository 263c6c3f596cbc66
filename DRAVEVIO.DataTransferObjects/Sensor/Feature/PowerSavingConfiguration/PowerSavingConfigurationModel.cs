/*
 * Groups power-saving schedules under an integer time zone: a flat daily list, and a weekly list
 * whose entries each nest their own daily list.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.PowerSavingConfiguration
{
    public class PowerSavingConfigurationModel : BaseDTO
    {
        public int timeZone { get; set; }
        public IList<PowerSavingDailyScheduleModel> daily { get; set; }
        public IList<PowerSavingWeeklyScheduleModel> weekly { get; set; }
    }
}
