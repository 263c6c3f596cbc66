namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    using System;

    /// <summary>
    /// This class represents the  power saving settings for the sensor.
    /// </summary>
    public class SmartSensorPowerSavingConfig
    {
        /// <summary>
        /// A constructor for <see cref="SmartSensorPowerSavingConfig"/>.
        /// </summary>
        /// <param name="startTime">Start time of the time period.</param>
        /// <param name="endTime">End time of the time period.</param>
        /// <param name="enablePowerSaving">To enable the power saving.</param>
        /// <param name="isRepeating">Whether to repeat the config daily.</param>
        public SmartSensorPowerSavingConfig(TimeSpan startTime, TimeSpan endTime, bool enablePowerSaving,
            bool isRepeating = true)
        {
            // The single day config is copied into all seven days. isRepeating defaults to true.
            var dayConfig = new SmartSensorPowerSavingDayConfig(startTime, endTime, enablePowerSaving, isRepeating);
            WeekConfig = new SmartSensorPowerSavingWeekConfig(dayConfig);
        }

        /// <summary>
        /// A constructor for <see cref="SmartSensorPowerSavingConfig"/>.
        /// </summary>
        /// <param name="weekConfig">Full week configuration.</param>
        public SmartSensorPowerSavingConfig(SmartSensorPowerSavingWeekConfig weekConfig)
        {
            // The week config is stored as given, with no null check.
            WeekConfig = weekConfig;
        }

        /// <summary>
        /// Power savings week configuration.
        /// </summary>
        public SmartSensorPowerSavingWeekConfig WeekConfig { get; }
    }
}
