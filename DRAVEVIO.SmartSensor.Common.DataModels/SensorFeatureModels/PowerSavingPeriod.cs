using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class PowerSavingPeriod
    {
        public PowerSavingPeriod(TimeSpan startTime, TimeSpan duration)
        {
            StartTime = startTime;
            Duration = duration;
        }

        public TimeSpan StartTime { get; set; }
        public TimeSpan Duration { get; set; }
        /// <summary>
        /// EndTime does not wrap at midnight: a start of 22:00 with a 4-hour duration gives
        /// 1.02:00:00.
        /// </summary>
        public TimeSpan EndTime => StartTime + Duration;
    }

    public class PowerSavingWeekConfig : Dictionary<DayOfWeek, PowerSavingPeriod>
    {
        /// <summary>
        /// Seeds all seven days, so a lookup by any day always finds an entry.
        /// </summary>
        public PowerSavingWeekConfig()
        {
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                this[day] = new PowerSavingPeriod(TimeSpan.Zero, TimeSpan.Zero);
        }
    }
}
