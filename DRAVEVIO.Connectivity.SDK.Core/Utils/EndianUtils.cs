/*
 * Converts numeric values between the host byte order and a requested EndianRule by round-tripping
 * them through BitConverter. Each typed overload passes the matching GetBytes and To* pair to one
 * generic method. That method returns the value untouched when the host order already matches;
 * otherwise it reverses the bytes. Because a swap undoes itself, the same call serves both the
 * binary reader and the binary writer.
 */
using System;
using System.Security.Principal;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal static class EndianUtils
    {
        internal static short ChangeEndianRule(this short value, EndianRule endianRule)
        {
            return ChangeEndianRule(value, endianRule,
                BitConverter.GetBytes,
                BitConverter.ToInt16);
        }

        internal static ushort ChangeEndianRule(this ushort value, EndianRule endianRule)
        {
            return ChangeEndianRule(value, endianRule,
                BitConverter.GetBytes,
                BitConverter.ToUInt16);
        }

        internal static int ChangeEndianRule(this int value, EndianRule endianRule)
        {
            return ChangeEndianRule(value, endianRule,
                BitConverter.GetBytes,
                BitConverter.ToInt32);
        }

        internal static uint ChangeEndianRule(this uint value, EndianRule endianRule)
        {
            return ChangeEndianRule(value, endianRule,
                BitConverter.GetBytes,
                BitConverter.ToUInt32);
        }

        internal static long ChangeEndianRule(this long value, EndianRule endianRule)
        {
            return ChangeEndianRule(value, endianRule,
                BitConverter.GetBytes,
                BitConverter.ToInt64);
        }

        internal static ulong ChangeEndianRule(this ulong value, EndianRule endianRule)
        {
            return ChangeEndianRule(value, endianRule,
                BitConverter.GetBytes,
                BitConverter.ToUInt64);
        }

        internal static float ChangeEndianRule(this float value, EndianRule endianRule)
        {
            return ChangeEndianRule(value, endianRule,
                BitConverter.GetBytes,
                BitConverter.ToSingle);
        }

        internal static double ChangeEndianRule(this double value, EndianRule endianRule)
        {
            return ChangeEndianRule(value, endianRule,
                BitConverter.GetBytes,
                BitConverter.ToDouble);
        }

        internal static Half ChangeEndianRule(this Half value, EndianRule endianRule)
        {
            return ChangeEndianRule(value, endianRule,
                BitConverter.GetBytes,
                BitConverter.ToHalf);
        }

        private static T ChangeEndianRule<T>(T value, EndianRule endianRule, GetBytes<T> getBytes, ToValue<T> toValue)
        {            
            // On a little-endian host a Little request does nothing, and only a Big request
            // triggers a swap.
            var rule = BitConverter.IsLittleEndian ? EndianRule.Little : EndianRule.Big;
            if (rule == endianRule)
            {
                return value;
            }
            
            // Example for a ushort on a little-endian host: 0x1234 gives bytes 34 12, which are
            // reversed to 12 34 and read back as 0x3412.
            var bytes = getBytes(value);
            var reversedBytes = bytes.GetReversedBytes();
            return toValue(reversedBytes, 0);

        }

        /// <summary>
        /// These match the BitConverter methods each overload passes in; ToValue is always called
        /// with start index 0 on the reversed array.
        /// </summary>
        private delegate byte[] GetBytes<T>(T value);
        private delegate T ToValue<T>(byte[] value, int startIndex);
    }
}
