using System;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    /// <summary>
    /// Culture independent parsing of numbers and flags typed by users or sent by sensors and the backend
    /// (',' is accepted as decimal separator). Parse* return 0 / false when the text is not a value.
    /// </summary>
    public static class ParseUtils
    {
        /// <summary>
        /// Allows sign, exponent, surrounding spaces and group separators. With the invariant
        /// culture ',' would be a thousands separator, hence Normalize.
        /// </summary>
        private const NumberStyles FloatStyle = NumberStyles.Float | NumberStyles.AllowThousands;

        public static bool TryParseDouble(this string value, out double result) =>
            double.TryParse(Normalize(value), FloatStyle, CultureInfo.InvariantCulture, out result);

        public static bool TryParseFloat(string value, out float result) =>
            float.TryParse(Normalize(value), FloatStyle, CultureInfo.InvariantCulture, out result);

        /// <summary>
        /// Integers take no group separators or decimals, so "1.0" fails.
        /// </summary>
        public static bool TryParseInt(string value, out int result) =>
            int.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);

        public static bool TryParseInt(string value, out int result, NumberStyles style) =>
            int.TryParse(value?.Trim(), style, CultureInfo.InvariantCulture, out result);

        /// <summary>
        /// Gives 0 both for "0" and for text that is not a number.
        /// </summary>
        public static int ParseInt(string value, NumberStyles style) => TryParseInt(value, out int result, style) ? result : 0;

        /// <summary>
        /// A value sent as text or number, as float; null when it is not a number.
        /// </summary>
        public static float? ParseFloat(this object value) =>
            TryParseFloat(Convert.ToString(value, CultureInfo.InvariantCulture), out float result) ? result : (float?)null;

        public static bool TryParseUShort(string value, out ushort result) =>
            ushort.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);

        public static double ParseDouble(this string value) => TryParseDouble(value, out double result) ? result : 0;

        public static float ParseFloat(string value) => TryParseFloat(value, out float result) ? result : 0;

        public static int ParseInt(string value) => TryParseInt(value, out int result) ? result : 0;

        public static ushort ParseUShort(string value) => TryParseUShort(value, out ushort result) ? result : (ushort)0;

        public static long ParseLong(string value) =>
            long.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long result) ? result : 0;

        public static byte ParseByte(string value) =>
            byte.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out byte result) ? result : (byte)0;

        /// <summary>
        /// Case-insensitive "true"/"false", or a number where non-zero is true: "1" and "0,5" are
        /// true, "0" and "yes" are false.
        /// </summary>
        public static bool ParseBoolean(this string value)
        {
            // Null or blank text is false.
            if (string.IsNullOrWhiteSpace(value)) return false;
            if (bool.TryParse(value.Trim(), out bool result)) return result;
            return TryParseDouble(value, out double number) && number != 0;
        }

        /// <summary>
        /// A comma becomes the decimal point only when there is no '.': "1,5" gives 1.5 and
        /// "1,234.5" gives 1234.5, but "1,234" gives 1.234.
        /// </summary>
        private static string Normalize(string value)
        {
            value = value?.Trim();
            // Null or empty stays as it is, so the TryParse call fails and Parse* return 0.
            if (string.IsNullOrEmpty(value)) return value;
            if (value.Contains(",") && !value.Contains(".")) value = value.Replace(',', '.');
            return value;
        }
    }
}
