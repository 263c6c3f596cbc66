/*
 * Writes typed values into a MemoryStream and returns them as an array, converting multi-byte
 * numbers to the requested output byte order before BinaryWriter emits them. The capacity
 * constructor wraps a fixed array, so ToArray returns exactly capacity bytes, zero past the last
 * write, and writing beyond capacity throws NotSupportedException.
 */
using System.IO;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal class BinaryWriterExt : BinaryWriter
    {
        private readonly EndianRule _endianRuleOfOutput;

        /// <summary>
        /// Constructor allocating an array with the capacity to speed up the write process -- performance.
        /// </summary>
        public BinaryWriterExt(int capacity, EndianRule endianRuleOfOutput = EndianRule.Little) : base(new MemoryStream(new byte[capacity]))
        {
            _endianRuleOfOutput = endianRuleOfOutput;
        }

        /// <summary>
        /// This stream can grow, so ToArray returns only the bytes actually written.
        /// </summary>
        public BinaryWriterExt(EndianRule endianRuleOfOutput = EndianRule.Little) : base(new MemoryStream())
        {
            _endianRuleOfOutput = endianRuleOfOutput;
        }

        public byte[] ToArray()
        {
            return (OutStream as MemoryStream).ToArray();
        }

        public override void Write(double value)
        {
            base.Write(value.ChangeEndianRule(_endianRuleOfOutput));
        }

        public override void Write(float value)
        {
            base.Write(value.ChangeEndianRule(_endianRuleOfOutput));
        }

        public override void Write(int value)
        {
            // BinaryWriter emits little-endian, so with Big output on a little-endian host 256 is
            // swapped first and ends up written as 00 00 01 00.
            base.Write(value.ChangeEndianRule(_endianRuleOfOutput));
        }

        public override void Write(long value)
        {
            base.Write(value.ChangeEndianRule(_endianRuleOfOutput));
        }

        public override void Write(short value)
        {
            base.Write(value.ChangeEndianRule(_endianRuleOfOutput));
        }

        public override void Write(uint value)
        {
            base.Write(value.ChangeEndianRule(_endianRuleOfOutput));
        }

        public override void Write(ulong value)
        {
            base.Write(value.ChangeEndianRule(_endianRuleOfOutput));
        }

        public override void Write(ushort value)
        {
            base.Write(value.ChangeEndianRule(_endianRuleOfOutput));
        }

        /// <summary>
        /// Write a string value.
        /// </summary>
        /// <param name="value">Value to write.</param>
        /// <param name="count">Number of char to write.</param>
        public void Write(string value, int count)
        {
            // count is a byte count: "AB" with 4 writes 41 42 00 00, longer text is cut off, and
            // null or empty text is written as "-" padded with zeros.
            Write(StringUtils.StringToBytes(value, count));
        }
    }
}
