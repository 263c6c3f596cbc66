/*
 * Reads typed values from an in-memory byte array, adjusting multi-byte numbers for the byte order
 * the data was written in. Each numeric override reads through BinaryReader and then passes the
 * value through ChangeEndianRule. ReadHalf, ReadString and ReadDateTime build their values from
 * raw bytes. ReadAndVerifyCrc uses the retained buffer to check everything consumed so far.
 */
using System;
using System.IO;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils.Binary
{
    internal class BinaryReaderExt : BinaryReader
    {
        /// <summary>
        /// Kept so ReadAndVerifyCrc can slice out the bytes that come before the current stream
        /// position.
        /// </summary>
        private readonly byte[] _buffer;
        private readonly EndianRule _endianRuleOfData;

        public BinaryReaderExt(byte[] buffer, EndianRule endianRuleOfData = EndianRule.Little) : base(new MemoryStream(buffer))
        {
            _buffer = buffer;
            _endianRuleOfData = endianRuleOfData;
        }

        public override double ReadDouble()
        {
            return base.ReadDouble().ChangeEndianRule(_endianRuleOfData);
        }

        public override short ReadInt16()
        {
            return base.ReadInt16().ChangeEndianRule(_endianRuleOfData);
        }

        /// <summary>
        /// BinaryReader decodes little-endian, so on a little-endian host data marked Big is
        /// byte-swapped here: bytes 00 00 01 00 are first read as 65536 and then become 256.
        /// </summary>
        public override int ReadInt32()
        {
            return base.ReadInt32().ChangeEndianRule(_endianRuleOfData);
        }

        public override long ReadInt64()
        {
            return base.ReadInt64().ChangeEndianRule(_endianRuleOfData);
        }

        public override float ReadSingle()
        {
            return base.ReadSingle().ChangeEndianRule(_endianRuleOfData);
        }

        public override ushort ReadUInt16()
        {
            return base.ReadUInt16().ChangeEndianRule(_endianRuleOfData);
        }

        public override uint ReadUInt32()
        {
            return base.ReadUInt32().ChangeEndianRule(_endianRuleOfData);
        }

        public override ulong ReadUInt64()
        {
            return base.ReadUInt64().ChangeEndianRule(_endianRuleOfData);
        }

        public Half ReadHalf()
        {
            var bytes = ReadBytes(2);
            return BitConverter.ToHalf(bytes, 0).ChangeEndianRule(_endianRuleOfData);
        }

        public string ReadString(int count)
        {
            var bytes = ReadBytes(count);
            return StringUtils.ToSanitizedString(bytes);
        }

        /// <summary>
        /// Six single bytes are read in the order year, month, day, hour, minute, second, and the
        /// year byte is used as-is, so 24 means year 24. An invalid combination yields
        /// default(DateTime) instead of throwing.
        /// </summary>
        public DateTime ReadDateTime()
        {
            var year = ReadByte();
            var month = ReadByte();
            var day = ReadByte();
            var hour = ReadByte();
            var minute = ReadByte();
            var second = ReadByte();

            try
            {
                return new DateTime(year, month, day, hour, minute, second);
            }
            catch
            {
                return new DateTime();
            }
        }

        public T ReadAndVerifyCrc<T>(Func<BinaryReaderExt, T> crcReader, Func<T, byte[], bool> crcVerifier, Func<Exception> crcFailure)
        {
            // This is captured before crcReader advances, so the checked data is every byte from
            // offset 0 up to the CRC, excluding the CRC itself. The CRC must therefore directly
            // follow the data it covers.
            var dataToVerify = _buffer.Take((int)BaseStream.Position).ToArray();
            var crc = crcReader(this);
            if (!crcVerifier(crc, dataToVerify))
                throw crcFailure();

            return crc;
        }
    }
}
