using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    /// <summary>
    /// Power saving of a sensor: either one period every day or one period per week day.
    /// </summary>
    public class PowerSavingConfig
    {
        /// <summary>
        /// The default is a zero-length daily period, so IsEnabled starts false.
        /// </summary>
        public PowerSavingConfig()
            : this(new PowerSavingPeriod(TimeSpan.Zero, TimeSpan.Zero))
        {
        }

        public PowerSavingConfig(PowerSavingPeriod dayConfig)
        {
            DayConfig = dayConfig;
            WeekConfig = new PowerSavingWeekConfig();
        }

        /// <summary>
        /// Selects weekly mode, and DayConfig is reset to a zero period.
        /// </summary>
        public PowerSavingConfig(PowerSavingWeekConfig weekConfig)
        {
            DayConfig = new PowerSavingPeriod(TimeSpan.Zero, TimeSpan.Zero);
            WeekConfig = weekConfig;
            IsWeeklyPowerSavingEnabled = true;
        }

        public bool IsWeeklyPowerSavingEnabled { get; set; }
        public PowerSavingPeriod DayConfig { get; set; }
        public PowerSavingWeekConfig WeekConfig { get; set; }

        public bool IsEnabled => IsWeeklyPowerSavingEnabled
            ? WeekConfig.Values.Any(p => p.Duration > TimeSpan.Zero)
            : DayConfig.Duration > TimeSpan.Zero;

        public PowerSavingWeekConfig WeeklySchedule
        {
            get
            {
                // Weekly mode returns the stored WeekConfig itself. Daily mode builds a new week
                // that shares one DayConfig instance across all seven days.
                if (IsWeeklyPowerSavingEnabled) return WeekConfig;
                var schedule = new PowerSavingWeekConfig();
                foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                    schedule[day] = DayConfig;
                return schedule;
            }
        }
    }
}
