using System;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    /// <summary>
    /// Numbers shown to the user, formatted in the user's culture.
    /// </summary>
    public static class LocalizeUtils
    {
        /// <summary>
        /// Returns null for a null value instead of throwing.
        /// </summary>
        public static string ToString(IFormattable value, string format) => value?.ToString(format, CultureInfo.CurrentCulture);
    }
}
