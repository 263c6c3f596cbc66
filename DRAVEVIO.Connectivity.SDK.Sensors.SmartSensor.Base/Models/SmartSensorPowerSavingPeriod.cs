using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// A power saving time period. Start and end time must be multiples of 15 minutes.
    /// </summary>
    public class SmartSensorPowerSavingPeriod
    {
        /// <summary>
        /// A constructor for <see cref="SmartSensorPowerSavingPeriod"/>.
        /// </summary>
        /// <param name="startTime">Start time of the time period.</param>
        /// <param name="endTime">End time of the time period.</param>
        public SmartSensorPowerSavingPeriod(TimeSpan startTime, TimeSpan endTime)
        {
            // Equal start and end times are allowed.
            if (startTime > endTime)
            {
                throw new ArgumentException("startTime cannot be later than endTime");
            }

            // TotalMinutes includes seconds, so 00:15:30 gives 15.5 and is rejected, while 01:30
            // gives 90 and passes.
            if (startTime.TotalMinutes % 15d != 0d)
            {
                throw new ArgumentException("startTime must be multiples of 15 minutes");
            }

            if (endTime.TotalMinutes % 15d != 0d)
            {
                throw new ArgumentException("endTime must be multiples of 15 minutes");
            }

            StartTime = startTime;
            EndTime = endTime;
        }

        /// <summary>
        /// Start time of the time period.
        /// </summary>
        public TimeSpan StartTime { get; }

        /// <summary>
        /// End time of the time period.
        /// </summary>
        public TimeSpan EndTime { get; }
    }
}
