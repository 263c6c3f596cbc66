using System;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// This class represents a power saving day configuration with one or multiple time periods.
    /// </summary>
    public class SmartSensorPowerSavingDayConfig
    {
        /// <summary>
        /// A constructor for <see cref="SmartSensorPowerSavingDayConfig"/> without time periods.
        /// </summary>
        /// <param name="enablePowerSaving">To enable power saving.</param>
        /// <param name="isRepeating">Whether to repeat the config daily.</param>
        public SmartSensorPowerSavingDayConfig(bool enablePowerSaving, bool isRepeating = true)
        {
            EnablePowerSaving = enablePowerSaving;
            // This constructor always gives an empty list, which the other constructors then
            // replace.
            TimePeriods = new List<SmartSensorPowerSavingPeriod>();
            // IsRepeating defaults to true in every constructor.
            IsRepeating = isRepeating;
        }

        /// <summary>
        /// A constructor for <see cref="SmartSensorPowerSavingDayConfig"/> with the given time periods.
        /// </summary>
        /// <param name="timeperiods">Time periods of the day.</param>
        /// <param name="enablePowerSaving">To enable power saving.</param>
        /// <param name="isRepeating">Whether to repeat the config daily.</param>
        public SmartSensorPowerSavingDayConfig(IList<SmartSensorPowerSavingPeriod> timeperiods, bool enablePowerSaving,
            bool isRepeating = true)
            : this(enablePowerSaving, isRepeating)
        {
            // Stores the caller's list itself, not a copy, so later edits to it show through here,
            // and null is accepted. The copy constructor passes a new list so that two configs
            // never share one, though the periods in it are still shared.
            TimePeriods = timeperiods;
        }

        /// <summary>
        /// A constructor for <see cref="SmartSensorPowerSavingDayConfig"/> copying another day configuration (with its own list of time periods).
        /// </summary>
        /// <param name="dayConfig">The day configuration to copy.</param>
        public SmartSensorPowerSavingDayConfig(SmartSensorPowerSavingDayConfig dayConfig)
            : this(new List<SmartSensorPowerSavingPeriod>(dayConfig.TimePeriods), dayConfig.EnablePowerSaving, dayConfig.IsRepeating)
        {
        }

        /// <summary>
        /// A constructor for <see cref="SmartSensorPowerSavingDayConfig"/> with a single time period.
        /// </summary>
        /// <param name="startTime">Start time of the time period.</param>
        /// <param name="endTime">End time of the time period.</param>
        /// <param name="enablePowerSaving">To enable power saving.</param>
        /// <param name="isRepeating">Whether to repeat the config daily.</param>
        public SmartSensorPowerSavingDayConfig(TimeSpan startTime, TimeSpan endTime, bool enablePowerSaving,
            bool isRepeating = true)
            : this(enablePowerSaving, isRepeating)
        {
            TimePeriods = new List<SmartSensorPowerSavingPeriod> { new SmartSensorPowerSavingPeriod(startTime, endTime) };
        }

        /// <summary>
        /// Time periods of the day.
        /// </summary>
        public IList<SmartSensorPowerSavingPeriod> TimePeriods { get; }

        /// <summary>
        /// Whether the power saving is enabled.
        /// </summary>
        public bool EnablePowerSaving { get; }

        /// <summary>
        /// Whether the config is repeated daily.
        /// </summary>
        public bool IsRepeating { get; }
    }
}
