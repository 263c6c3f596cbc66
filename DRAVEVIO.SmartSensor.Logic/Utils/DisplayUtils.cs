using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class DateDisplayUtils
    {
        /// <summary>
        /// A duration as its largest parts, e.g. "2 d 3 h", "1 h 30 min", "45 min".
        /// </summary>
        public static string TimeSpanToReadableText(TimeSpan timeSpan)
        {
            var parts = new List<string>();
            if (timeSpan.Days > 0) parts.Add($"{timeSpan.Days} d");
            if (timeSpan.Hours > 0) parts.Add($"{timeSpan.Hours} h");
            // Minutes are dropped once there are days, seconds are always dropped, and "0 min"
            // shows when nothing else would. For example, 2 d 3 h 5 min gives "2 d 3 h", and 30 s
            // gives "0 min".
            if (timeSpan.Days == 0 && (timeSpan.Minutes > 0 || parts.Count == 0)) parts.Add($"{timeSpan.Minutes} min");
            return string.Join(" ", parts);
        }

        /// <summary>
        /// The time elapsed since the given moment, as readable text.
        /// </summary>
        public static string ElapsedTimeToReadableText(this DateTime dateTime) =>
            TimeSpanToReadableText(DateTime.UtcNow - dateTime.ToUniversalTime());

        /// <summary>
        /// Uses the current culture's short date pattern "d", so the output differs by device
        /// locale.
        /// </summary>
        public static string ToStringCultureSafe(this DateTime dateTime) => dateTime.ToString("d", CultureInfo.CurrentCulture);
    }

    public static class StringDisplayUtils
    {
        /// <summary>
        /// Splits a value in dash separated chunks (e.g. a key "0011AABB-..."), upper-casing hex digits when asked.
        /// </summary>
        public static string GetDashedValue(this string value, bool convertHexToUpper = false, int chunkSize = 4)
        {
            if (string.IsNullOrEmpty(value) || chunkSize <= 0) return value;
            if (convertHexToUpper) value = value.ToUpperInvariant();
            // The chunk count rounds up so a shorter last chunk is kept, e.g. "ABCDEFGHIJ" with
            // size 4 gives "ABCD-EFGH-IJ".
            return string.Join("-", Enumerable.Range(0, (value.Length + chunkSize - 1) / chunkSize)
                .Select(i => value.Substring(i * chunkSize, Math.Min(chunkSize, value.Length - i * chunkSize))));
        }
    }
}
