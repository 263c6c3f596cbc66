using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    using System;

    /// <summary>
    /// This class represent a power saving week configuration - it contains multiple days
    /// and each with one or multiple time periods.
    /// </summary>
    public class SmartSensorPowerSavingWeekConfig
    {
        /// <summary>
        /// This holds one entry for each DayOfWeek value.
        /// </summary>
        private readonly Dictionary<DayOfWeek, SmartSensorPowerSavingDayConfig>
            _dayConfigsDict;

        /// <summary>
        /// A constructor for <see cref="SmartSensorPowerSavingWeekConfig"/>.
        /// </summary>
        /// <param name="enablePowerSaving">To enable power saving.</param>
        public SmartSensorPowerSavingWeekConfig(bool enablePowerSaving)
            : this(new SmartSensorPowerSavingDayConfig(enablePowerSaving))
        {
        }


        /// <summary>
        /// A constructor for <see cref="SmartSensorPowerSavingWeekConfig"/>.
        /// </summary>
        /// <param name="dayConfig">A power savings day configuration.</param>
        public SmartSensorPowerSavingWeekConfig(SmartSensorPowerSavingDayConfig dayConfig)
        {
            // Each day gets its own new day config built from dayConfig, so the seven entries are
            // distinct objects.
            _dayConfigsDict = ToWeek(dayConfig);
        }


        /// <summary>
        /// Get a configuration per day of week
        /// </summary>
        /// <param name="day"><see cref="System.DayOfWeek"/>.</param>
        /// <returns>Power saving configuration for the day.</returns>
        public SmartSensorPowerSavingDayConfig this[DayOfWeek day]
        {
            // This returns null instead of throwing for a missing key. Since all seven days are
            // filled, only a value outside DayOfWeek returns null.
            get
            {
                _dayConfigsDict.TryGetValue(day, out var res);
                return res;
            }
        }

        private static Dictionary<DayOfWeek, SmartSensorPowerSavingDayConfig> ToWeek(
            SmartSensorPowerSavingDayConfig dayConfig)
        {
            // Enum.GetValues yields Sunday through Saturday, seven keys.
            return Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToDictionary(
                dayOfWeek => dayOfWeek, dayOfWeek => new SmartSensorPowerSavingDayConfig(dayConfig));
        }
    }
}
