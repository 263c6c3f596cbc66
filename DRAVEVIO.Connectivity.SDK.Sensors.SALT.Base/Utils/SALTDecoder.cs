/*
 * Decodes data coming from the device. BuildTrendData parses raw advertisement byte arrays into a
 * SALTTrend, and the rest works on hex-text responses. A response is cut at fixed character
 * offsets: a 10-character prefix, a 2-character command, a 6-character length and then the data,
 * which holds a length byte, a type byte and the value. Field helpers turn hex text into numbers,
 * strings, dates and schedule bits, mirroring SALTEncoder. Missing or short input mostly yields
 * null or a zero default rather than an exception.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils
{
    internal static class SALTDecoder
    {
        private const int HexadecimalBase = 16;

        /// <summary>
        /// powerLevelData supplies only a signed TX power byte. manufacturerData is read at fixed
        /// offsets: fill level is a little-endian ushort at bytes 6-7, run time is byte 9 and
        /// status is byte 11, with bytes 8 and 10 skipped.
        /// </summary>
        internal static SALTTrend BuildTrendData(byte[] powerLevelData, byte[] manufacturerData)
        {
            var trendData = new SALTTrend();

            using (var reader = new BinaryReaderExt(powerLevelData, EndianRule.LittleEndian))
            {
                trendData.TxPowerLevel = reader.ReadSByte();
            }

            using (var reader = new BinaryReaderExt(manufacturerData, EndianRule.LittleEndian))
            {
                reader.ReadBytes(6);
                trendData.FillLevel = reader.ReadUInt16();
                reader.ReadByte();
                trendData.RunTime = reader.ReadByte();
                reader.ReadByte();
                trendData.DeviceStatus = reader.ReadByte();
                // A timestamp is read from bytes 12-15 only when the array is exactly 16 bytes
                // long; otherwise it keeps its default.
                if (manufacturerData.Length == HexadecimalBase)
                    trendData.Timestamp = EndianUtils.ChangeEndianRule(reader.ReadUInt32(), EndianRule.BigEndian);
            }

            return trendData;
        }

        internal static string GetString(byte[] data)
        {
            return data == null ? null : StringUtils.ToString(data);
        }

        internal static int HexStringToInt(string hex)
        {
            // Any failure in parsing or conversion, such as too few bytes, returns 0 through
            // ConvertHexSafe. BitConverter reads in the machine's byte order.
            return ConvertHexSafe(hex, BitConverter.ToInt32);
        }

        internal static float HexStringToSingle(string hex)
        {
            return ConvertHexSafe(hex, BitConverter.ToSingle);
        }

        internal static short HexStringToShort(string hex)
        {
            return ConvertHexSafe(hex, BitConverter.ToInt16);
        }

        internal static ushort HexStringToUShort(string hex)
        {
            return ConvertHexSafe(hex, BitConverter.ToUInt16);
        }

        internal static byte HexStringToByte(string hex)
        {
            // Example: "1F" gives 31. Null or empty gives 0, but malformed hex throws, because
            // Convert is not wrapped like ConvertHexSafe.
            return string.IsNullOrEmpty(hex) ? (byte)0 : Convert.ToByte(hex, HexadecimalBase);
        }

        internal static sbyte HexStringToSByte(string hex)
        {
            // Two's-complement text is accepted, so "FF" gives -1, which round-trips EncodeSByte.
            return string.IsNullOrEmpty(hex) ? (sbyte)0 : Convert.ToSByte(hex, HexadecimalBase);
        }

        internal static string HexStringToString(string hex)
        {
            return string.IsNullOrEmpty(hex) ? null : GetString(StringUtils.HexStringToByteArray(hex));
        }

        internal static string HexStringToFWVersion(string hex)
        {
            string firmware = HexStringToString(hex);

            if (firmware == null)
                return null;

            // Drops only a single leading capital V; the rest of the text is returned unchanged.
            return Regex.Replace(firmware, "^V", String.Empty);
        }

        internal static SALTLubricationSchedule HexStringToLubricationSchedule(string hex)
        {
            var value = HexStringToByte(hex);

            // The low 6 bits hold the count and the top 2 bits the recurrence, the same layout
            // EncodeLubricationSchedule writes.
            return new SALTLubricationSchedule
            {
                TimeValue = ByteUtils.GetBitsValue(value, 0, 6),
                LubricationRecurrence = (SALTLubricationRecurrence)ByteUtils.GetBitsValue(value, 6, 2)
            };
        }

        internal static DateTime? HexStringToDateTime(string hex)
        {
            string dateTimeStr = HexStringToString(hex);
            
            // Only the exact invariant "dd.MM.yyyy" form parses; null or any other text returns
            // null.
            if (DateTime.TryParseExact(dateTimeStr, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime))
            {
                return dateTime;
            }

            return null;
        }

        internal static string GetHeaderPrefix(string response)
        {
            return GetSubstring(response, 0, 10);
        }

        internal static SALTHeaderCommand GetHeaderCommand(string response)
        {
            // A response shorter than 12 characters gives a null substring, which HexStringToByte
            // maps to command value 0.
            string cmd = GetSubstring(response, 10, 2);
            return (SALTHeaderCommand)HexStringToByte(cmd);
        }

        internal static int GetCompleteLength(string response)
        {
            string completeLength = GetSubstring(response, 12, 6);

            var value = Convert.ToInt32(completeLength, HexadecimalBase);
            // Doubled because each byte is two hex characters; "000006" means 12 characters of
            // data.
            return value * 2;
        }

        internal static string GetCompleteData(string response, int completeLength)
        {
            if (response == null || response.Length < 18)
                return null;

            int length = completeLength;
            // Clips to what actually arrived. Example: a 30-character response with a declared 20
            // returns the 12 characters after offset 18.
            if (response.Length - 18 < completeLength)
                length = response.Length - 18;

            return response.Substring(18, length);
        }

        internal static int GetLength(string completeData)
        {
            var length = GetSubstring(completeData, 0, 2);
            var value = HexStringToByte(length);
            return value * 2;
        }

        internal static SALTVariableType GetVariableType(string completeData)
        {
            var variableType = GetSubstring(completeData, 2, 2);
            return (SALTVariableType)HexStringToByte(variableType);
        }

        internal static string GetVariableValue(string completeData)
        {
            var length = GetLength(completeData);

            // The length byte also counts the type byte, so 2 characters are subtracted. Example:
            // "0305ABCD" has length 3 (6 characters), type 05 and value "ABCD".
            int valueLength = length - 2;
            return GetSubstring(completeData, 4, valueLength);
        }

        internal static SALTPinStatus GetPinStatus(string completeData)
        {
            string pinStatus = GetSubstring(completeData, 0, 2);

            return (SALTPinStatus)HexStringToByte(pinStatus);
        }

        internal static string GetPin(string completeData)
        {
            string pinLock = GetSubstring(completeData, 2, 8);

            // Each byte is shifted right one bit, undoing the left shift done by
            // SALTEncoder.EncodePin.
            var buffer = StringUtils
                .HexStringToByteArray(pinLock)?
                .Select(b => (Byte)(b >> 1))
                .ToArray();

            return GetString(buffer);
        }

        internal static ushort GetPinBlockTime(string completeData)
        {
            string blockTime = GetSubstring(completeData, 2, 4);

            return HexStringToUShort(blockTime);
        }

        private static string GetSubstring(string str, int startIndex, int length)
        {
            // Returns null instead of throwing when the requested range runs past the end, so
            // callers see null for short input.
            if (str == null || str.Length < startIndex + length)
                return null;

            return str.Substring(startIndex, length);
        }

        /// <summary>
        /// Catches every exception from parsing and from the converter, so invalid hex and
        /// too-short buffers both yield default(T).
        /// </summary>
        private static T ConvertHexSafe<T>(string hex, Func<Byte[], int, T> converter)
            where T : struct
        {
            try
            {
                byte[] buffer = StringUtils.HexStringToByteArray(hex);
                return converter(buffer, 0);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
