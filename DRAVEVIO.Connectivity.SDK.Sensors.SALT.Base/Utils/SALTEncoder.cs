/*
 * Encodes values as the hex text the device protocol expects, and each encoder has a matching
 * decoder in SALTDecoder. Numbers become uppercase hex digits or BitConverter bytes in machine
 * order. Strings and PINs go through StringUtils, and the schedule is packed into one byte.
 * GetEncodedUtcTime instead returns raw bytes of the current Unix time.
 */
using System;
using System.Globalization;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils
{
    internal static class SALTEncoder
    {
        internal static string EncodeCompleteLength(int value)
        {
            // Always six uppercase hex digits, so 5 becomes "000005", matching the 6-character
            // length field read by SALTDecoder.GetCompleteLength.
            return value.ToString("X6");
        }

        internal static string EncodeInt(int value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            return StringUtils.ByteArrayToString(bytes);
        }

        internal static string EncodeSingle(float value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            return StringUtils.ByteArrayToString(bytes);
        }

        internal static string EncodeShort(short value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            return StringUtils.ByteArrayToString(bytes);
        }

        internal static string EncodeByte(byte value)
        {
            return value.ToString("X2");
        }

        internal static string EncodeSByte(sbyte value)
        {
            // A negative sbyte prints its two's-complement byte, so -1 gives "FF".
            return value.ToString("X2");
        }

        internal static string EncodeString(string value)
        {
            // Null or empty gives an empty string, so the request carries no value characters.
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            byte[] buffer = StringUtils.StringToBytes(value, value.Length, "-");
            return StringUtils.ByteArrayToString(buffer);
        }

        internal static string EncodeLubricationSchedule(SALTLubricationSchedule schedule)
        {
            if (schedule == null)
                return null;

            byte value = 0;
            // Only 6 bits are available for TimeValue, which limits the count to 0..63; recurrence
            // takes bits 6 and 7.
            ByteUtils.SetBitsValue(ref value, 0, 6, schedule.TimeValue);
            ByteUtils.SetBitsValue(ref value, 6, 2, (byte)schedule.LubricationRecurrence);

            return EncodeByte(value);
        }

        internal static string EncodeDateTimeValue(DateTime date)
        {
            var dateStr = date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            return EncodeString(dateStr);
        }

        internal static string EncodePin(string pin)
        {
            if (string.IsNullOrEmpty(pin))
                return string.Empty;

            var buffer = StringUtils.StringToBytes(pin, pin.Length, "-");

            // Each byte is shifted left one bit into a byte, so bit 7 is lost; only byte values up
            // to 127 come back unchanged through SALTDecoder.GetPin.
            var pinLock = 
                buffer
                    .Select(b => (byte)(b << 1))
                    .ToArray();

            return StringUtils.ByteArrayToString(pinLock);
        }

        internal static byte[] GetEncodedUtcTime()
        {
            // The current UTC time as whole Unix seconds, written as 4 little-endian bytes.
            var time = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writer.Write(time);
                return writer.ToArray();
            }
        }
    }
}
