/*
 * Converts power-saving schedules in both directions between the DTO model and the feature model.
 * Incoming DTOs prefer the weekly list over the daily one, and each day's first schedule entry
 * becomes a period of start time and duration in minutes. Outgoing models emit a weekly list only
 * when weekly saving is enabled and some day has a positive duration. Otherwise they emit a daily
 * entry if the day duration is positive, or neither. The outgoing model is always stamped with the
 * local UTC offset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DtoValueType = DRAVEVIO.DataTransferObjects.Enumerations.ValueType;
using Feature = DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DtoFeature = DRAVEVIO.DataTransferObjects.Sensor.Feature.PowerSavingConfiguration;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    internal class PowerSavingConfigurationConverter : ITypeConverter<DtoFeature.PowerSavingConfigurationModel, Feature.PowerSavingConfig>, ITypeConverter<Feature.PowerSavingConfig, DtoFeature.PowerSavingConfigurationModel>
    {
        /// <summary>
        /// Parses hours and minutes that need not be zero-padded, e.g. "7:5" becomes 07:05; the
        /// backslash makes the colon a literal.
        /// </summary>
        private const string PowerSavingStartTimeFormat = @"h\:m";

        public Feature.PowerSavingConfig Convert(DtoFeature.PowerSavingConfigurationModel source, Feature.PowerSavingConfig destination, ResolutionContext context)
        {
            // A null source, or one with neither list, maps to a null config rather than an empty
            // one.
            if (source?.weekly == null && source?.daily == null)
                return null;

            if (source.weekly != null)
            {
                Feature.PowerSavingWeekConfig weekConfig = new Feature.PowerSavingWeekConfig();
                foreach (DtoFeature.PowerSavingWeeklyScheduleModel w in source.weekly)
                {
                    // The day number is cast straight to DayOfWeek (0 is Sunday), and only the
                    // first schedule entry of that day is used; an empty schedule list gives a
                    // zero period.
                    weekConfig[(DayOfWeek)w.day] = GetPeriodFromDailySchedule(w.schedule.FirstOrDefault());
                }

                return new Feature.PowerSavingConfig(weekConfig);
            }
            else
            {
                var dayConfig = GetPeriodFromDailySchedule(source.daily.FirstOrDefault());
                return new Feature.PowerSavingConfig(dayConfig);
            }
        }

        private static Feature.PowerSavingPeriod GetPeriodFromDailySchedule(DtoFeature.PowerSavingDailyScheduleModel schedule)
        {
            // A null schedule or start time gives a zero start, and an unparseable string also
            // ends up zero through ParseTime.
            TimeSpan startTime = schedule != null && schedule.startTime != null ? ParseTime(schedule.startTime, PowerSavingStartTimeFormat) : TimeSpan.Zero;
            // Duration is in minutes, e.g. 90 becomes 1 h 30 min; a missing schedule or duration
            // gives zero.
            TimeSpan duration = TimeSpan.FromMinutes((double)(schedule?.duration ?? 0));
            return new Feature.PowerSavingPeriod(startTime, duration);
        }

        public DtoFeature.PowerSavingConfigurationModel Convert(Feature.PowerSavingConfig source, DtoFeature.PowerSavingConfigurationModel destination, ResolutionContext context)
        {
            IList<DtoFeature.PowerSavingWeeklyScheduleModel> weekly = null;
            IList<DtoFeature.PowerSavingDailyScheduleModel> daily = null;
            // Days with zero duration are dropped from the weekly list, so a week with no positive
            // day falls through to the daily check.
            if (source.IsWeeklyPowerSavingEnabled && source.WeekConfig.Any(p => p.Value.Duration > TimeSpan.Zero))
            {
                weekly = source.WeekConfig
                               .Where(p => p.Value.Duration > TimeSpan.Zero)
                               .Select(p => new DtoFeature.PowerSavingWeeklyScheduleModel
                               {
                                   day = (int)p.Key,
                                   schedule = new List<DtoFeature.PowerSavingDailyScheduleModel>
                                   {
                                       new DtoFeature.PowerSavingDailyScheduleModel
                                       {
                                           // Start times are written zero-padded, e.g. 7 h 5 min
                                           // becomes "07:05", and the duration is sent as total
                                           // minutes, e.g. 90.
                                           startTime = p.Value.StartTime.ToString(@"hh\:mm", new CultureInfo("en-US")),
                                           duration = System.Convert.ToDecimal(p.Value.Duration.TotalMinutes)
                                       }
                                   }
                               }).ToList();
            }
            else if (source.DayConfig.Duration > TimeSpan.Zero)
            {
                // Reached only when the weekly list was not produced; with a zero day duration
                // both lists stay null.
                daily = new List<DtoFeature.PowerSavingDailyScheduleModel>
                {
                    new DtoFeature.PowerSavingDailyScheduleModel
                    {
                        startTime = source.DayConfig.StartTime.ToString(@"hh\:mm", new CultureInfo("en-US")),
                        duration = System.Convert.ToDecimal(source.DayConfig.Duration.TotalMinutes)
                    }
                };
            }

            // timeZone is the local offset in seconds at the moment of conversion, e.g. UTC+2
            // gives 7200, so it reflects daylight saving in effect at that time.
            return new DtoFeature.PowerSavingConfigurationModel
            {
                timeZone = (int) TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds,
                weekly = weekly,
                daily = daily
            };
        }

        /// <summary>
        /// When parsing fails, the out value stays at its default, so the method returns
        /// TimeSpan.Zero instead of throwing.
        /// </summary>
        public static TimeSpan ParseTime(string timeStr, string format)
        {
            TimeSpan.TryParseExact(timeStr, format, CultureInfo.InvariantCulture, out TimeSpan time);
            return time;
        }
    }
}
