/*
 * Ties an integer day number to a list of windows, reusing PowerSavingDailyScheduleModel for each
 * one.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.PowerSavingConfiguration
{
    public class PowerSavingWeeklyScheduleModel : BaseDTO
    {
        public int day { get; set; }
        public IList<PowerSavingDailyScheduleModel> schedule { get; set; }
    }
}
