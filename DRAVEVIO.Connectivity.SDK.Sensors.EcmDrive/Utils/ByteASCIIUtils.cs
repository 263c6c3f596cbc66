/*
 * Converts between integers and fixed-width ASCII text as exchanged with the drive. The Ascii*
 * methods treat each byte as one character and parse the text as hexadecimal. ToAsciiBytes and
 * ToStringWithLength format numbers and left-pad them with '0' to an exact width, throwing when
 * the number needs more characters than the width allows.
 */
using System;
using System.Linq;
using System.Text;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils
{
    internal static class ByteASCIIUtils
    {
        private const int Base = 16;

        internal static byte AsciiToByte(this byte[] asciiBytes)
        {
            return Convert.ToByte(ToAsciiString(asciiBytes), Base);
        }

        /// <summary>
        /// With base 16, Convert reads a full-width value as two's complement, so "FF" gives -1
        /// here. Non-hex characters throw FormatException, and too many digits throw
        /// OverflowException.
        /// </summary>
        internal static sbyte AsciiToSByte(this byte[] asciiBytes)
        {
            return Convert.ToSByte(ToAsciiString(asciiBytes), Base);
        }

        internal static short AsciiToInt16(this byte[] asciiBytes)
        {
            return Convert.ToInt16(ToAsciiString(asciiBytes), Base);
        }

        internal static ushort AsciiToUInt16(this byte[] asciiBytes)
        {
            return Convert.ToUInt16(ToAsciiString(asciiBytes), Base);
        }

        internal static int AsciiToInt32(this byte[] asciiBytes)
        {
            return Convert.ToInt32(ToAsciiString(asciiBytes), Base);
        }

        internal static uint AsciiToUInt32(this byte[] asciiBytes)
        {
            return Convert.ToUInt32(ToAsciiString(asciiBytes), Base);
        }

        internal static byte[] ToAsciiBytes(this int integer, int requestedLength)
        {
            // "X2" yields uppercase hex with at least two digits. For example, 26 with length 4
            // becomes "1A", then "001A", which is sent as bytes 0x30 0x30 0x31 0x41. A negative
            // value formats as eight digits.
            string data = integer.ToString("X2");
            return Encoding.UTF8.GetBytes(GetStringWithLength(data, requestedLength));
        }

        internal static byte[] ToAsciiBytes(this uint integer, int requestedLength)
        {
            string data = integer.ToString("X2");
            return Encoding.UTF8.GetBytes(GetStringWithLength(data, requestedLength));
        }

        internal static string ToStringWithLength(this int integer, int requestedLength)
        {
            // This uses decimal, not hex, so 7 with length 3 gives "007".
            string val = integer.ToString();
            return GetStringWithLength(val, requestedLength);
        }

        private static string GetStringWithLength(string str, int requestedLength)
        {
            if (str.Length > requestedLength)
            {
                throw new ArgumentException($"Data ({str}) is longer then expected length ({requestedLength})");
            }

            if (str.Length < requestedLength)
            {
                str = GetZeros(requestedLength - str.Length) + str;
            }

            return str;
        }

        private static string GetZeros(int length)
        {
            var str = string.Empty;
            for (var i = 0; i < length; i++)
            {
                str += "0";
            }

            return str;
        }

        private static string ToAsciiString(byte[] data)
        {
            return new string(data.Select(p => (char)p).ToArray());
        }
    }
}
