/*
 * Static helpers that unpack fields from sensor notifications. They cover bit fields of header and
 * authentication bytes, fixed-length identifiers, a 13-bit data size, an averaged battery reading,
 * and damage records scaled from raw axis counts.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils
{
    internal class SmartSensorDecoder
    {
        static internal byte DecodeResponseHeaderCommand(byte rxHeader)
        {
            // Top three bits are the command, low five the subcommand: 0xA3 gives command 5 and
            // subcommand 3.
            return (byte)((rxHeader & 0xE0) >> 5);
        }

        static internal byte DecodeResponseSubcommandCommand(byte rxHeader)
        {
            return (byte)(rxHeader & (byte)0x1F);
        }

        static internal byte DecodeAuthStatus(byte rxAuthHeader)
        {
            // Top bit is the status, low seven bits the reason: 0x85 gives status 1, reason 5.
            return (byte)((rxAuthHeader & 0x80) >> 7);
        }

        static internal byte DecodeAuthReason(byte rxAuthHeader)
        {
            return (byte)((rxAuthHeader & 0x7F));
        }

        static internal byte[] DecodeSensorInfo(byte[] source)
        {
            var sourceCopy = new byte[16];
            // The source must be at most 16 bytes; shorter input is zero-padded to 16.
            Array.Copy(source, 0, sourceCopy, 0, source.Length);
            return sourceCopy;
        }

        static internal long DecodeUid(byte[] source)
        {
            var sourceCopy = new byte[8];
            Array.Copy(source, sourceCopy, 8);
            // Reads the first eight bytes in the platform's byte order.
            return BitConverter.ToInt64(sourceCopy, 0);
        }

        static internal String DecodeMac(byte[] source)
        {
            var bytesMac = source.Take(6).ToArray();
            // Gives uppercase hex pairs joined by colons, so bytes 01 A2 become "01:A2".
            return BitConverter.ToString(bytesMac).Replace("-", ":");
        }

        static internal String DecodeFirmware(byte[] source)
        {
            var sourceCopy = new byte[15];
            Array.Copy(source, sourceCopy, 15);
            return StringUtils.ToSanitizedString(sourceCopy);
        }

        static internal short DecodeDataSize(byte rxMsb, byte rxLsb)
        {
            ushort fstByte = 0xFF;
            ushort secByte = 0x1F;
            fstByte &= rxMsb;
            secByte &= rxLsb;

            // The byte passed as rxMsb gives the low eight bits and the low five bits of rxLsb the
            // high ones: 0x34 and 0x12 give 0x1234 (4660).
            return (short)(fstByte | (secByte << 8));
        }

        static internal float? DecodeBatteryVoltage(byte[][] data)
        {
            float? voltage = null;
            int mesurement = 0;

            for (var i = 0; i < data.Length; i++)
            {
                mesurement += data[i].ToInt32(EndianRule.LeastSignificantBytes);
            }

            // Readings are averaged with integer division; a mean of exactly 0xFFFF means no
            // reading and yields null.
            mesurement /= data.Length;

            if (mesurement != 0XFFFF)
            {
                mesurement &= 0X0FFF;
                // Only the low 12 bits are scaled by 3/2457.6, so a mean of 2457 gives about
                // 2.999.
                voltage = mesurement * (3.0f / 2457.6f);
            }

            return voltage;
        }

        static internal SmartSensorDamageReport BuildDamageReport(byte[] data, int damageCount)
        {
            var result = new SmartSensorDamageReport();
            using (var reader = new BinaryReaderExt(data, EndianRule.LeastSignificantBytes))
            {
                for (var i = 0; i < damageCount; i++)
                {
                    // Each record is ten little-endian bytes: three 16-bit axis values scaled by
                    // 32*9810/8192000, where 256 gives 9.81, then a 32-bit event counter.
                    var x = reader.ReadInt16() * 32f * 9810f / 8192000f;
                    var y = reader.ReadInt16() * 32f * 9810f / 8192000f;
                    var z = reader.ReadInt16() * 32f * 9810f / 8192000f;
                    var eventCounter = reader.ReadInt32();
                    result.DamageReport.Add(new SmartSensorDamageRecord(x, y, z, eventCounter));
                }
            }
            return result;
        }

        static internal string DecodeAid(byte[] data)
        {
            return Convert.ToBase64String(data);
        }

        static internal ushort DecodeSequenceNumber(byte[] data)
        {
            using (var reader = new BinaryReaderExt(data))
            {
                reader.ReadByte(); // OpCode
                // The opcode byte is skipped; the sequence number is read in the reader's default
                // byte order.
                return reader.ReadUInt16();
            }
        }
    }
}
