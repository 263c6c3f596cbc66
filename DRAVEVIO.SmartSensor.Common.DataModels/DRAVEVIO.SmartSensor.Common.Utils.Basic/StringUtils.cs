using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    public static class StringUtils
    {
        /// <summary>
        /// Number format showing the given count of decimals, e.g. 2 -> "F2".
        /// </summary>
        public static string CreateFormatForPrecision(int precision)
        {
            // A negative precision is clamped to 0, giving "F0".
            return "F" + Math.Max(0, precision);
        }

        public static string CreateFormatForPrecision(int? precision)
        {
            return CreateFormatForPrecision(precision ?? 0);
        }

        /// <summary>
        /// Version from a text such as "5.3.3" or "V5.3.3-beta" (only its leading digits and dots count); 0.0 when none.
        /// </summary>
        public static Version ToVersion(this string version)
        {
            // Skips text up to the first digit, keeps digits and dots, and trims stray dots:
            // "v.5." gives "5".
            var digits = new string((version ?? string.Empty).SkipWhile(c => !char.IsDigit(c)).TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()).Trim('.');
            // Version.TryParse needs at least major and minor, so "12" becomes "12.0".
            if (!digits.Contains(".")) digits += ".0";
            // Text such as "1..2", or more than four parts, fails and gives 0.0.
            return Version.TryParse(digits, out var result) ? result : new Version(0, 0);
        }

        /// <summary>
        /// Unique id of a record taken at the given time for the entity with this unique id.
        /// </summary>
        public static string GenerateUid(this string uniqueId, long epochSeconds)
        {
            // For example, "ABC" at 1000 seconds gives "ABC_1000".
            return $"{uniqueId}_{epochSeconds}";
        }

        public static bool IsValidEmail(this string email)
        {
            return !string.IsNullOrWhiteSpace(email) && System.Text.RegularExpressions.Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public static bool AreEqualIgnoreDashAndCaps(this string first, string second)
        {
            // Two nulls are equal. A null never equals a string.
            if (first == null || second == null) return first == second;
            // Dashes anywhere are dropped, so "AB-CD" equals "abcd".
            return string.Equals(first.Replace("-", string.Empty), second.Replace("-", string.Empty), StringComparison.OrdinalIgnoreCase);
        }

        public static bool ContainsIgnoreCase(this string text, string value)
        {
            // Null on either side gives false. An empty value matches any non-null text.
            return text != null && value != null && text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
