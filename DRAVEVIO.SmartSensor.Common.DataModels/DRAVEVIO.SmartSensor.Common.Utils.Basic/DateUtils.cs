using System;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    /// <summary>
    /// Conversions between DateTime and Unix epoch time. All results are in UTC.
    /// </summary>
    public static class DateUtils
    {
        public static long GetUtcEpochSecondsNow() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public static long GetUtcEpochMillisNow() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>
        /// A DateTime of unspecified kind is taken as UTC, not as local time. Only Local values are
        /// shifted; Utc values pass unchanged.
        /// </summary>
        public static long GetUtcEpochSecondsFrom(DateTime dateTime) =>
            new DateTimeOffset(dateTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(dateTime, DateTimeKind.Utc) : dateTime.ToUniversalTime()).ToUnixTimeSeconds();

        public static DateTime FromEpochSeconds(this long seconds) => DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;

        /// <summary>
        /// Counts whole days, truncated toward zero: 1.9 days gives 1. A future date gives a
        /// negative count.
        /// </summary>
        public static int DateDiffFromNowInDays(DateTime dateTime) => (int)(DateTime.UtcNow - dateTime.ToUniversalTime()).TotalDays;

        /// <summary>
        /// Wraps Saturday (6) round to Sunday (0).
        /// </summary>
        public static DayOfWeek NextDay(this DayOfWeek day) => (DayOfWeek)(((int)day + 1) % 7);
    }
}
