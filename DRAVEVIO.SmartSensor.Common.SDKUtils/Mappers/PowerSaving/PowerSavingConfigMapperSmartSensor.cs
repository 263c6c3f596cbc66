/*
 * Turns a generic power-saving schedule into the SmartSensor week format; only this direction
 * works, and the reverse Map throws NotSupportedException. Periods come from the per-day week
 * configuration, or, when weekly mode is off, from one daily period that is repeated for all seven
 * days. Each period goes into its own day's list. A period that ends past midnight is split
 * between that day and the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.PowerSaving.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.PowerSaving
{
    public class PowerSavingConfigMapperSmartSensor : IPowerSavingConfigMapper<SmartSensorPowerSavingConfig>
    {
        /// <summary>
        /// Midnight boundary, used both to test whether a period runs past its day and to shift the
        /// overflow into the next day.
        /// </summary>
        private static readonly TimeSpan _oneDay = TimeSpan.FromDays(1d);

        public PowerSavingConfig Map(SmartSensorPowerSavingConfig sensorData)
        {
            throw new NotSupportedException();
        }

        public SmartSensorPowerSavingConfig Map(PowerSavingConfig config)
        {
            if (config == null)
            {
                return null;
            }

            SmartSensorPowerSavingWeekConfig weekConfig = new SmartSensorPowerSavingWeekConfig(config.IsEnabled);
            IDictionary<DayOfWeek, PowerSavingPeriod> weeklyPowerSavingPeriod = GetWeeklyPowerSavingPeriod(config);
            foreach (var day in weeklyPowerSavingPeriod)
            {
                DayOfWeek dayOfWeek = day.Key;
                TimeSpan startTimeSpan = day.Value.StartTime;
                TimeSpan endTimeSpan = day.Value.EndTime;
                // An end of exactly 24 hours still fits within the day, so no split is made.
                if (endTimeSpan <= _oneDay)
                {
                    weekConfig[dayOfWeek].TimePeriods.Add(NewPeriod(startTimeSpan, endTimeSpan));
                    continue;
                }
                // Example: a start of 22:00 and an end of 1.02:00 become 22:00–24:00 on this day
                // and 00:00–02:00 on the next day, with Saturday wrapping by NextDay.
                endTimeSpan -= _oneDay;
                weekConfig[dayOfWeek].TimePeriods.Add(NewPeriod(startTimeSpan, _oneDay));
                weekConfig[dayOfWeek.NextDay()].TimePeriods.Add(NewPeriod(TimeSpan.Zero, endTimeSpan));
            }
            return new SmartSensorPowerSavingConfig(weekConfig);
        }

        private IDictionary<DayOfWeek, PowerSavingPeriod> GetWeeklyPowerSavingPeriod(PowerSavingConfig config)
        {
            if (config.IsWeeklyPowerSavingEnabled)
            {
                return config.WeekConfig;
            }
            // Builds one entry for each of DayOfWeek's seven values, each with the same DayConfig
            // start time and duration.
            return ((IEnumerable<DayOfWeek>)Enum.GetValues(typeof(DayOfWeek))).Cast<DayOfWeek>().ToDictionary((DayOfWeek dayOfWeek) => dayOfWeek, (DayOfWeek dayOfWeek) => new PowerSavingPeriod(config.DayConfig.StartTime, config.DayConfig.Duration));
        }

        private SmartSensorPowerSavingPeriod NewPeriod(TimeSpan start, TimeSpan end)
        {
            return new SmartSensorPowerSavingPeriod(start, end);
        }
    }
}
