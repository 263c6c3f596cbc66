using System;
using System.IO;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    /// <summary>
    /// Holds some helpful functions for byte-type manipulation
    /// </summary>
    public static class ByteUtils
    {
        private const int ByteBitCount = 8;
        private const int IntBitCount = 32;
        private const int ShortBitCount = 16;

        /// <summary>
        /// Gets the binary value of a byte and get the value of a certain bit within that byte.
        /// For simplicity, the method returns bool value, so if the required bit is zero, it will return false. For any other value, it will return true.
        /// 
        /// Example: 
        /// byte b = 0b11110001
        /// b.GetBit(1) = 0
        /// b.GetBit(7) = 1
        /// 
        /// To get exact bit value, please use the GetBitValue method.
        /// </summary>
        /// <param name="b">byte value to read the bits from.</param>
        /// <param name="bitNumber">Required bit number to read. Starts from 0th bit, which is the LSB, and ends with the 7th bit, which is the MSB </param>
        public static bool GetBit(this byte b, int bitNumber)
        {
            // GetBitValue only returns 0 or 1, so this is true exactly when the bit is set.
            return GetBitValue(b, bitNumber) == 1;
        }

        /// <summary>
        /// Gets the binary value of a byte and get the value of a certain bit within that byte.
        /// 
        /// Example: 
        /// byte b = 0b11110001
        /// b.GetBitValue(1) = 0
        /// b.GetBitValue(7) = 1
        /// </summary>
        /// <param name="b">byte value to read the bits from.</param>
        /// <param name="bitNumber">Required bit number to read. Starts from 0th bit, which is the LSB, and ends with the 7th bit, which is the MSB </param>
        public static byte GetBitValue(this byte b, int bitNumber)
        {
            ValidateIndexAndLengthValues(ByteBitCount, bitNumber);

            // Shift the wanted bit down to position 0, then mask; e.g. 0b11110001 >> 4 & 1 = 1.
            return (byte)((b >> bitNumber) & 0x1);
        }

        /// <summary>
        /// Gets the binary value of a byte and get the value of certain set of bits within that byte.
        /// 
        /// Example: 
        /// byte b = 0b11110001
        /// b.GetBitsValue(0,3) = 0b0001
        /// b.GetBitsValue(4,4) = 0b1111
        /// </summary>
        /// <param name="b">byte value to read the bits from.</param>
        /// <param name="startBitNumber">Required bit number to start reading from. Starts from 0th bit, which is the LSB, and ends with the 7th bit, which is the MSB</param>
        /// <param name="length">Number of bits to read, including the start bit</param>
        public static byte GetBitsValue(this byte b, int startBitNumber, int length)
        {
            ValidateIndexAndLengthValues(ByteBitCount, startBitNumber, length);
            // Mask of length low ones; e.g. length 3 gives 0b111.
            var maxValue = (byte)GetMaxValue(length);
            // E.g. 0b11110001, start 4, length 4: shifting gives 0b1111, masking keeps 0b1111 =
            // 15.
            return (byte)((b >> startBitNumber) & maxValue);
        }

        /// <summary>
        /// Gets the binary value of a 32-bit uint and get the value of certain set of bits within that uint.
        /// 
        /// Example: 
        /// uint number = 0b1111 0001 1101 0001 0111 1101 1010 0001
        /// number.GetBitsValue(0, 5) = 0b0001 (integer 1)
        /// number.GetBitsValue(24, 6) = 0b110001 (integer 49)
        /// </summary>
        /// <param name="b">uint value to read the bits from.</param>
        /// <param name="startBitNumber">Required bit number to start reading from. Starts from 0th bit, which is the LSB, and ends with the 31st bit, which is the MSB</param>
        /// <param name="length">Number of bits to read, including the start bit</param>
        public static uint GetBitsValue(this uint b, int startBitNumber, int length)
        {
            ValidateIndexAndLengthValues(IntBitCount, startBitNumber, length);
            // Length 32 gives 2^32 - 1 = 4294967295, which still fits a uint, so start 0 with
            // length 32 returns b unchanged.
            var maxValue = GetMaxValue(length);
            return (b >> startBitNumber) & maxValue;
        }

        /// <summary>
        /// Gets the binary value of a unsigned short and get the value of a certain bit within that ushort.
        /// For simplicity, the method returns bool value, so if the required bit is zero, it will return false. For any other value, it will return true.
        /// 
        /// Example: 
        /// ushort b = 0b1101011011110001
        /// b.GetBit(1) = 0
        /// b.GetBit(9) = 1
        /// b.GetBit(14) = 1
        /// 
        /// To get exact bit value, please use the GetBitValue method.
        /// </summary>
        /// <param name="b">ushort value to read the bits from.</param>
        /// <param name="bitNumber">Required bit number to read. Starts from 0th bit, which is the LSB, and ends with the 15th bit, which is the MSB </param>
        public static bool GetBit(this ushort b, int bitNumber)
        {
            return GetBitValue(b, bitNumber) == 1;
        }

        /// <summary>
        /// Gets the binary value of a unsigned short and get the value of a certain bit within that ushort.
        /// 
        /// Example: 
        /// ushort b = 0b1101011011110001
        /// b.GetBitValue(1) = 0
        /// b.GetBitValue(9) = 1
        /// b.GetBitValue(14) = 1
        /// </summary>
        /// <param name="b">ushort value to read the bits from.</param>
        /// <param name="bitNumber">Required bit number to read. Starts from 0th bit, which is the LSB, and ends with the 15th bit, which is the MSB </param>
        public static byte GetBitValue(this ushort b, int bitNumber)
        {
            ValidateIndexAndLengthValues(ShortBitCount, bitNumber);

            // The ushort is promoted to int before the shift, so bits 8 to 15 are reachable.
            return (byte)((b >> bitNumber) & 0x1);
        }

        /// <summary>
        /// Sets a certain bit value in a byte.
        /// 
        /// Example: 
        /// byte b = 0b11110001
        /// b.SetBitValue(1, true)
        /// b = 0b11110001 ==> 0b11110011
        /// 
        /// b.SetBitValue(7, false)
        /// b = 0b11110001 ==> 0b01110001
        /// </summary>
        /// <param name="b">byte value to set the bit in.</param>
        /// <param name="bitNumber">Required bit number to set. Starts from 0th bit, which is the LSB, and ends with the 7th bit, which is the MSB.</param>
        /// <param name="value">true -> bit = 1, false -> bit = 0</param>
        public static void SetBitValue(this ref byte b, int bitNumber, bool value)
        {
            ValidateIndexAndLengthValues(ByteBitCount, bitNumber);

            if (value)
                // Set
                b = (byte)(b | (byte)(1 << bitNumber));
            else
                // Clear
                b = (byte)(b & ~(byte)(1 << bitNumber));
        }

        /// <summary>
        /// Sets a certain set of bits value in a byte.
        /// 
        /// Example: 
        /// byte b = 11110001
        /// b.SetBitsValue(0, 3, 0b000)
        /// b = 11110001 ==> 11110000
        /// 
        /// b.SetBitsValue(5, 2, 0b01)
        /// b = 11110001 ==> 10110001
        /// </summary>
        /// <param name="b">byte value to set the bits in.</param>
        /// <param name="startBitNumber">Required bit number to start setting from. Starts from 0th bit, which is the LSB, and ends with the 7th bit, which is the MSB </param>
        /// <param name="length">Number of bits to set, including the start bit</param>
        /// <param name="value">Value to write into the bits; must fit into the given length</param>
        public static void SetBitsValue(this ref byte b, int startBitNumber, int length, byte value)
        {
            ValidateIndexAndLengthValues(ByteBitCount, startBitNumber, length);
            var maxValue = (byte)GetMaxValue(length);
            // Rejects values that need more bits than length allows; e.g. length 2 accepts at most
            // 3.
            ValidateValue(value, maxValue);
            // Clear the target span, then OR in the shifted value. E.g. 0b11110001, start 5,
            // length 2, value 0b01: clearing gives 0b10010001, ORing 0b00100000 gives 0b10110001.
            b = (byte)(b & ~(maxValue << startBitNumber));
            b = (byte)(b | (byte)(value << startBitNumber));
        }

        /// <summary>
        /// Sets a certain bit value in an int.
        /// 
        /// Example: 
        /// int number = 0b11110001
        /// number.SetBitValue(1, true)
        /// number = 0b11110001 ==> 0b11110011
        /// 
        /// number.SetBitValue(7, false)
        /// number = 0b11110001 ==> 0b01110001
        /// </summary>
        /// <param name="number">int value to set the bit in.</param>
        /// <param name="bitNumber">Required bit number to set. Starts from 0th bit, which is the LSB, and ends with the 31st bit, which is the MSB.</param>
        /// <param name="value">true -> bit = 1, false -> bit = 0</param>
        public static void SetBitValue(this ref int number, int bitNumber, bool value)
        {
            ValidateIndexAndLengthValues(IntBitCount, bitNumber);

            if (value)
                // Set
                number = number | 1 << bitNumber;
            else
                // Clear
                number = number & ~(1 << bitNumber);
        }

        /// <summary>
        /// Sets a certain set of bits value in an integer.
        /// 
        /// Example: 
        /// int number = 0b11110001 
        /// number.SetBitsValue(0, 3, 0b000)
        /// number = 0b11110001 ==> 0b11110000
        /// 
        /// number.SetBitsValue(5, 2, 0b01)
        /// number = 0b11110001 ==> 0b10110001
        /// </summary>
        /// <param name="number">int value to set the bits in.</param>
        /// <param name="startBitNumber">Required bit number to start settings from. Starts from 0th bit, which is the LSB, and ends with the 31st bit, which is the MSB </param>
        /// <param name="length">Number of bits to set, including the start bit</param>
        /// <param name="value">Value to write into the bits; must fit into the given length</param>
        public static void SetBitsValue(this ref int number, int startBitNumber, int length, int value)
        {
            ValidateIndexAndLengthValues(IntBitCount, startBitNumber, length);

            // Mask of length low ones, e.g. length 5 gives 31.
            var maxValue = (int)GetMaxValue(length);
            ValidateValue(value, maxValue);

            // Clear bits
            number = number & ~(maxValue << startBitNumber);

            // Set new bits
            number = number | (value << startBitNumber);
        }

        internal static short ToShort(this byte[] bytes, EndianRule endianRuleOfData = EndianRule.Little)
        {
            // Null or fewer than 2 bytes yields 0 instead of throwing; bytes after the first two
            // are ignored.
            if (bytes == null || bytes.Length < 2)
            {
                return 0;
            }
            return BitConverter.ToInt16(bytes, 0).ChangeEndianRule(endianRuleOfData);
        }

        internal static ushort ToUShort(this byte[] bytes, EndianRule endianRuleOfData = EndianRule.Little)
        {
            if (bytes == null || bytes.Length < 2)
            {
                return 0;
            }
            return BitConverter.ToUInt16(bytes, 0).ChangeEndianRule(endianRuleOfData);
        }

        internal static int ToInt32(this byte[] bytes, EndianRule endianRuleOfData = EndianRule.Little)
        {
            // Unlike ToShort, this needs exactly 4 bytes; any other length, longer ones included,
            // yields 0.
            if (bytes == null || bytes.Length != 4)
            {
                return 0;
            }
            return BitConverter.ToInt32(bytes, 0).ChangeEndianRule(endianRuleOfData);
        }

        internal static uint ToUInt32(this byte[] bytes, EndianRule endianRuleOfData = EndianRule.Little)
        {
            if (bytes == null || bytes.Length != 4)
            {
                return 0;
            }
            return BitConverter.ToUInt32(bytes, 0).ChangeEndianRule(endianRuleOfData);
        }

        internal static float ToSingle(this byte[] bytes, EndianRule endianRuleOfData = EndianRule.Little)
        {
            // Exactly 4 bytes are required; otherwise 0f is returned, which cannot be told apart
            // from a real zero.
            if (bytes == null || bytes.Length != 4)
            {
                return 0;
            }
            return BitConverter.ToSingle(bytes, 0).ChangeEndianRule(endianRuleOfData);
        }

        /// <summary>
        /// Both arrays must be non-null, since their Length is read. The result is a new array
        /// holding the first array followed by the second.
        /// </summary>
        internal static byte[] ByteArrayAppend(byte[] firstArray, byte[] secondArray)
        {
            using (var resp = new MemoryStream())
            {
                resp.Write(firstArray, 0, firstArray.Length);
                resp.Write(secondArray, 0, secondArray.Length);
                return resp.ToArray();
            }
        }

        internal static byte[] GetReversedBytes(this byte[] source)
        {
            // ToArray makes a copy, so the source array is left in its original order.
            var array = source.ToArray();
            Array.Reverse(array);
            return array;
        }

        private static uint GetMaxValue(int length)
        {
            // 2^length - 1 via double; exact for every length up to 32, e.g. length 4 gives 15.
            return (uint)(Math.Pow(2, length) - 1);
        }

        private static void ValidateIndexAndLengthValues(int expectedSize, int requestedBitNumber, int requestedLength = 1)
        {
            // The start bit must lie within the type, from 0 to expectedSize - 1.
            if (requestedBitNumber < 0 || requestedBitNumber > expectedSize - 1)
                throw new ArgumentOutOfRangeException(nameof(requestedBitNumber));

            // The whole span must fit; e.g. for a byte, start 5 with length 4 is rejected because
            // 9 > 8.
            if (requestedLength <= 0 || requestedLength + requestedBitNumber > expectedSize)
                throw new ArgumentOutOfRangeException(string.Format("Length must be > 0 and length + bitNumber <= {0}", expectedSize));
        }

        private static void ValidateValue(int value, int maxValue)
        {
            // Only the upper bound is checked.
            if (value > maxValue)
                throw new ArgumentOutOfRangeException(string.Format("Value {0} can not be greater than Max value {1}", value, maxValue));
        }
    }
}
