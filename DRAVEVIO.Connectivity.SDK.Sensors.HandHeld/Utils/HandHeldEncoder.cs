using System;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils
{
    /// <summary>
    /// Static helper class to encode a request to receive some kind of data
    /// </summary>
    internal static class HandHeldEncoder
    {
        /// <summary>
        /// Encoding a string to do a request
        /// </summary>
        /// <param name="message">Request that is sent</param>
        /// <returns>Request converted to array of bytes</returns>
        public static byte[] EncodeString(string message)
        {
            return HandHeldEncoding.GetBytes(message);
        }

        /// <summary>
        /// Reverses the bytes from BitConverter, which come in machine order, so on a little-endian
        /// machine the most significant byte comes first. Example: 1.0f is 00 00 80 3F from
        /// BitConverter and 3F 80 00 00 after reversing.
        /// </summary>
        public static string FloatToHexString(float f)
        {
            var bytes = ByteUtils.GetReversedBytes(BitConverter.GetBytes(f));
            return bytes.ByteArrayToString();
        }

        /// <summary>
        /// Encoding a string command to do a request
        /// </summary>
        /// <param name="message">Request that is sent</param>
        /// <returns>Request converted to array of bytes</returns>
        public static byte[] EncodeCommand(string message)
        {
            // Characters outside ASCII are replaced by '?' rather than rejected, so a command must
            // be plain ASCII to reach the device intact.
            return Encoding.ASCII.GetBytes(message);
        }

        /// <summary>
        /// The invariant culture keeps the digits and the Gregorian calendar fixed whatever the
        /// user's settings. The result is always 14 ASCII digit bytes.
        /// </summary>
        public static byte[] EncodeRtc(DateTime time)
        {
            var dateAsString = time.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
            var bytes = Encoding.ASCII.GetBytes(dateAsString);
            return bytes;
        }

        /// <summary>
        /// The "00" format pads to at least two digits: 7 becomes "07". Larger values are not cut:
        /// 123 stays "123".
        /// </summary>
        public static string EncodeSingleByte(uint value)
        {
            return value.ToString("00");
        }
    }
}
