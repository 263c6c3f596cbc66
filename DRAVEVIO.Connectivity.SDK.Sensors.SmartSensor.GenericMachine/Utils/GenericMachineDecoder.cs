/*
 * Turns raw sensor payloads into model objects. Each Build method wraps the bytes in a
 * BinaryReaderExt and reads fields strictly in sequence, unpacking bit fields and scaling raw
 * integers into physical units. The CRC is read and verified last, so any change to the field
 * order or sizes moves where the CRC is expected. DecodeDataSize separately rebuilds a 13-bit
 * length from two header bytes.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Utils
{
    internal class GenericMachineDecoder
    {
        /// <summary>
        /// Expects 4 + 2 + 2 + 1 + 1 + 4 = 14 bytes of fields followed by the CRC.
        /// </summary>
        internal static GenericMachineCumulative BuildCumulative(byte[] data)
        {
            var result = new GenericMachineCumulative();
            using (var reader = new BinaryReaderExt(data, EndianRule.SmallEndianFormat))
            {
                result.TotalPowerConsumed = reader.ReadSingle();
                result.OperatingTime = reader.ReadUInt16();
                result.NumberOfStarts = reader.ReadUInt16();
                result.MotorStatus = reader.ReadByte();
                result.PreviousMotorStatus = reader.ReadByte();
                result.StartTimeSeconds = reader.ReadUInt32();
                // Timestamp is the host's UTC time at decode, not a value read from the payload.
                result.Timestamp = DateTime.UtcNow;
                result.Crc = reader.ReadAndVerifyCrc();
            }
            return result;
        }

        /// <summary>
        /// The payload layout depends on firmwareVersion: versions 1.2 and later carry 4 extra
        /// bytes before the CRC.
        /// </summary>
        internal static GenericMachineTrend BuildTrend(byte[] data, string firmwareVersion)
        {
            var result = new GenericMachineTrend();

            using (var reader = new BinaryReaderExt(data, EndianRule.SmallEndianFormat))
            {
                result.TimestampSeconds = reader.ReadInt32();
                var accX = reader.ReadInt16();
                // Each axis multiplies the raw count by 32 * 9810 / 8192000 ≈ 0.03832. For
                // example, a raw 1000 becomes about 38.32, and a raw -1000 becomes about -38.32.
                result.AccelerationX = accX * 32f * 9810f / 8192000f;
                var accY = reader.ReadInt16();
                result.AccelerationY = accY * 32f * 9810f / 8192000f;
                var accZ = reader.ReadInt16();
                result.AccelerationZ = accZ * 32f * 9810f / 8192000f;
                // Masking with 0xffff reinterprets the signed read as 0..65535. For example, raw
                // -1 becomes 65535.
                var spx = reader.ReadInt16() & 0x0000ffff;
                // Maps the 16-bit value linearly onto -46.85 .. 128.87. For example, spx 32768
                // gives -46.85 + 87.86 = 41.01.
                result.SkinTemperature = (-46.85f + (175.72f * (float)spx / 65536f));

                // Older firmware skips this block, so BrownOutCounter and both voltages keep their
                // default values.
                if (firmwareVersion.ToVersion() >= "1.2".ToVersion())
                {
                    uint uintvalue = reader.ReadUInt32();
                    // Read as start bit and width, (0,8), (8,12) and (20,12) split the 32-bit word
                    // into non-overlapping parts of 8 + 12 + 12 bits.
                    result.BrownOutCounter = Convert.ToByte(uintvalue.GetBitsValue(0, 8));
                    result.FullStateVoltage = Convert.ToUInt16(uintvalue.GetBitsValue(8, 12));
                    result.ZeroStateVoltage = Convert.ToUInt16(uintvalue.GetBitsValue(20, 12));
                }

                result.Crc = reader.ReadAndVerifyCrc();
            }

            return result;
        }

        internal static SmartSensorTagConfig BuildTagConfig(byte[] data, string firmwareVersion)
        {
            var result = new SmartSensorTagConfig();

            using (var reader = new BinaryReaderExt(data, EndianRule.SmallEndianFormat))
            {
                // Bits 0-2 hold MagRepXY, bits 3-5 MagRepZ and bit 6 DbgLed; bit 7 is ignored. For
                // example, ctrl 0x5A gives MagRepXY 2, MagRepZ 3 and DbgLed 1.
                var ctrl = reader.ReadByte();
                result.MagRepXY = (byte)(ctrl & 0x07);
                result.MagRepZ = (byte)((ctrl & 0x38) >> 3 & 0x07);
                result.DbgLed = (byte)((ctrl & 0x40) == 0x40 ? 1 : 0);

                var magRmsThX = reader.ReadByte();
                result.MagRmsThX = magRmsThX;

                var magRmsThY = reader.ReadByte();
                result.MagRmsThY = magRmsThY;

                var magRmsThZ = reader.ReadByte();
                result.MagRmsThZ = magRmsThZ;

                var magZcStartStop = reader.ReadByte();
                result.MagZcStartStop = magZcStartStop;

                var sampling = reader.ReadByte();
                // The low nibble holds the frequency and the high nibble the range, the same
                // packing EncodeWriteTagConfig writes.
                result.AccSampFreq = (byte)(sampling & 0x0f);
                result.AccSampRange = (byte)((sampling >> 0x04) & 0x0f);

                var bleAdvInterval = (Int16)reader.ReadInt16();
                result.BleAdvInterval = bleAdvInterval;

                // Bit 0 is the LED flag, bit 1 the mode, bits 2-16 the on-time and bits 17-31 the
                // off-time. The & 0x7fff masks strip the sign bits that the arithmetic right shift
                // of a negative int carries in.
                var bleConfig = (int)reader.ReadInt32();
                result.BleLedEn = (byte)((bleConfig & 0x01) == 0x01 ? 1 : 0);
                result.BleMode = (byte)((bleConfig & 0x02) == 0x02 ? 1 : 0);
                result.BleOnTime = (short)((bleConfig >> 2) & 0x7fff);
                result.BleOffTime = (short)((bleConfig >> 17) & 0x7fff);

                var trendInterval = reader.ReadUInt16();
                result.TrendInterval = trendInterval;

                var tagUptime = (short)(0x0000ffff & reader.ReadInt16());
                result.TagUptimeCount = tagUptime;

                var tagLifetime = (short)(0x0000ffff & reader.ReadInt16());
                result.TagLifetimeCount = tagLifetime;

                // The CRC comes after the tag lifetime count, the last field in this layout.
                result.Crc = reader.ReadAndVerifyCrc();
            }

            return result;
        }

        /// <summary>
        /// The first byte splits into 3 test-flag bits and 5 error bits. For example, 0xA3 gives
        /// test flags 5 (MagX and MagZ set, MagY clear) and error bits 0x03 (MagError and AccError
        /// set).
        /// </summary>
        internal static SmartSensorSelfTest BuildSelfTest(byte[] data, string firmwareVersion)
        {
            var result = new SmartSensorSelfTest();

            using (var reader = new BinaryReaderExt(data, EndianRule.SmallEndianFormat))
            {
                var responseFlags = reader.ReadByte();
                var testFlags = (byte)(responseFlags >> 0x05);
                var errorFlags = (byte)(responseFlags & 0x1f);
                result.MagXFlag = (testFlags & 0x01) == 0x01;
                result.MagYFlag = ((testFlags >> 0x01) & 0x01) == 0x01;
                result.MagZFlag = ((testFlags >> 0x02) & 0x01) == 0x01;

                result.MagError = (errorFlags & 0x01) == 0x01;
                result.AccError = ((errorFlags >> 0x01) & 0x01) == 0x01;
                result.TempBmcError = ((errorFlags >> 0x02) & 0x01) == 0x01;
                result.TempSiError = ((errorFlags >> 0x03) & 0x01) == 0x01;
                result.MicError = ((errorFlags >> 0x04) & 0x01) == 0x01;

                // C# evaluates array initializers left to right, so the three reads fill the
                // elements in stream order.
                result.AccPositiveDeflection = new[] { reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16() };
                result.AccNegativeDeflection = new[] { reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16() };

                var siTemperature = reader.ReadUInt16();
                // Uses the same linear mapping as the skin temperature in BuildTrend.
                result.TempSi = -46.85f + (175.72f * (float)siTemperature / 65536f);

                var bmcTemperature = reader.ReadByte();
                // Each step is 0.5 degrees above a base of 23. For example, raw 4 gives 25.
                result.TempBmc = ((float)bmcTemperature * 0.5f) + 23f;

                // Object initializer members are evaluated in written order, so the stream must
                // carry Rms, Mean, Min, Max and then six SNR values.
                result.MicrophoneProcessed = new SmartSensorSelfTest.MicrophoneData
                {
                    Rms = reader.ReadSingle(),
                    Mean = reader.ReadSingle(),
                    Min = reader.ReadInt32(),
                    Max = reader.ReadInt32(),
                    Snrs = new[] { reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle() }
                };

                result.Checksum = reader.ReadAndVerifyCrc();
            }

            return result;
        }

        /// <summary>
        /// Keeps all 8 bits of rxMsb as the low byte and the low 5 bits of rxLsb as the high byte.
        /// For example, rxMsb 0x34 and rxLsb 0xE2 give 0x0234 = 564. The largest result is 0x1FFF =
        /// 8191, so the cast to short never turns it negative.
        /// </summary>
        internal static short DecodeDataSize(byte rxMsb, byte rxLsb)
        {
            ushort msb = 0xff;
            ushort lsb = 0x1f;
            msb &= rxMsb;
            lsb &= rxLsb;
            ushort value = (ushort)(msb | (lsb << 8));

            return (short)value;
        }
    }
}
