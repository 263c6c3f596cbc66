/*
 * Text helpers for comparing identifiers, decoding fixed-width byte fields, and converting between
 * byte arrays and hexadecimal text.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal static class StringUtils
    {
        private const int HexadecimalBase = 16;

        internal static bool AreEqualIgnoreDashAndCaps(string first, string second)
        {
            // Both arguments must be non-null because ToUpper is called on each result; with that,
            // "ab-cd" and "ABCD" compare equal.
            return CutDash(first).ToUpper() == CutDash(second).ToUpper();
        }

        internal static string CutDash(string value)
        {
            return value?.Replace("-", string.Empty);
        }

        internal static string ToSanitizedString(this byte[] source)
        {
            // Decodes UTF-8 and cuts at the first NUL, so bytes 41 42 00 43 become "AB".
            return SubstringToNull(ToString(source));
        }

        internal static string ToString(byte[] source)
        {
            return System.Text.Encoding.UTF8.GetString(source, 0, source.Length);
        }

        internal static string SubstringToNull(string source)
        {
            if (source != null)
            {
                var index = source.IndexOf('\0');
                if (index >= 0 && index < source.Length)
                {
                    return source.Substring(0, index);
                }
                return source;
            }
            return null;
        }

        internal static Version ToVersion(this string versionNumber)
        {
            return new Version(versionNumber);
        }

        internal static string InsertHyphen(string source)
        {
            // Only strings longer than four characters that contain no dash are changed: "123456"
            // becomes "12-3456".
            if (source?.Length > 4)
            {
                return source.Contains("-") ? source : source.Insert(source.Length - 4, "-");
            }
            return source;
        }

        /// <summary>
        /// Null or empty input is replaced by defaultValue, and its UTF-8 bytes are then cut or
        /// zero-padded to exactly length bytes.
        /// </summary>
        internal static byte[] StringToBytes(string str, int length, string defaultValue = "-")
        {
            if (string.IsNullOrEmpty(str))
                str = defaultValue;

            var bytesToPad = new byte[length];
            var strBytes = System.Text.Encoding.UTF8.GetBytes(str);
            Array.Copy(strBytes, 0, bytesToPad, 0, Math.Min(strBytes.Length, length));

            return bytesToPad;
        }

        internal static string ByteArrayToString(this byte[] array)
        {
            // Produces uppercase hex with no separators, so {0x0A, 0xFF} becomes "0AFF"; null
            // gives an empty string.
            return array == null ? string.Empty : BitConverter.ToString(array).Replace("-", string.Empty);
        }

        internal static byte HexStringToByte(this string hex)
        {
            return Convert.ToByte(hex, HexadecimalBase);
        }

        internal static byte[] HexStringToByteArray(this string hex)
        {
            // Reads two characters per byte; null, odd-length or non-hex input throws inside the
            // try and comes back as a null result.
            try
            {
                var numberChars = hex.Length;
                var bytes = new byte[numberChars/2];
                for (var i = 0; i < numberChars; i += 2)
                    bytes[i / 2] = hex.Substring(i, 2).HexStringToByte();
                return bytes;
            }
            catch
            {
                return null;
            }
        }

        internal static byte[] HexStringToByteArray(string hex, int length)
        {
            try
            {
                // A null from the inner call makes bytes.Length throw, so any invalid input also
                // returns null here. Valid bytes are cut or zero-padded to length.
                var bytes = HexStringToByteArray(hex);
                byte[] newBytes = new byte[length];
                Array.Copy(bytes, 0, newBytes, 0, Math.Min(bytes.Length, length));
                return newBytes;
            }
            catch
            {
                return null;
            }
        }
    }
}
