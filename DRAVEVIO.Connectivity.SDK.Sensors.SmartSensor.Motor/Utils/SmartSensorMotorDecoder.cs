/*
 * Turns big-endian byte payloads from a motor smart sensor into nameplate, cumulative, trend,
 * self-test, calibrated-data and tag-configuration models. Each Build method walks one
 * BinaryReaderExt through a fixed sequence of reads, so the order of the reads is the wire layout,
 * and all but BuildCalibratedData end by reading a CRC. The firmware version decides which trend,
 * self-test and tag fields exist and how wide they are. BuildTrend also passes the decoded speed
 * and frequency, with a caller-supplied motor configuration, through MotorSensorUtils to fill
 * slip, input power, overload and health.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils
{
    internal class SmartSensorMotorDecoder
    {
        /// <summary>
        /// Reads 177 bytes before the CRC: a 40-byte name, a 20-byte serial, one flag byte, three
        /// 24-byte configurations of six floats each, then two bearing blocks of a 10-byte string
        /// and three floats.
        /// </summary>
        internal static SmartSensorNameplate BuildNameplate(byte[] data)
        {
            var nameplateData = new SmartSensorNameplate();

            using (var binaryReader = new BinaryReaderExt(data, EndianRule.BIG_ENDIAN))
            {
                nameplateData.MotorName = binaryReader.ReadString(40);
                nameplateData.SerialNumber = binaryReader.ReadString(20);

                // This one byte packs the retrofit and editable bits, the index later used by
                // MotorSensorUtils.GetSelectedMotorConfig, and the motor type.
                var flagByte = binaryReader.ReadByte();
                nameplateData.Retrofit = ByteUtils.GetBitValue(flagByte, 0);
                nameplateData.Editable = ByteUtils.GetBitValue(flagByte, 1);
                nameplateData.SelectedMotorConfig = ByteUtils.GetBitsValue(flagByte, 2, 2);
                nameplateData.MotorType = (MotorType)ByteUtils.GetBitsValue(flagByte, 4, 4);

                // Object initializers run in textual order, so the property order here is the
                // float order on the wire. Reordering these lines would swap values between
                // fields.
                nameplateData.MotorConfig1 = new SmartSensorMotorConfig
                {
                    Power = binaryReader.ReadSingle(),
                    LineFrequency = binaryReader.ReadSingle(),
                    Voltage = binaryReader.ReadSingle(),
                    Current = binaryReader.ReadSingle(),
                    Speed = binaryReader.ReadSingle(),
                    PowerFactor = binaryReader.ReadSingle(),
                };
                nameplateData.MotorConfig2 = new SmartSensorMotorConfig
                {
                    Power = binaryReader.ReadSingle(),
                    LineFrequency = binaryReader.ReadSingle(),
                    Voltage = binaryReader.ReadSingle(),
                    Current = binaryReader.ReadSingle(),
                    Speed = binaryReader.ReadSingle(),
                    PowerFactor = binaryReader.ReadSingle(),
                };
                nameplateData.MotorConfig3 = new SmartSensorMotorConfig
                {
                    Power = binaryReader.ReadSingle(),
                    LineFrequency = binaryReader.ReadSingle(),
                    Voltage = binaryReader.ReadSingle(),
                    Current = binaryReader.ReadSingle(),
                    Speed = binaryReader.ReadSingle(),
                    PowerFactor = binaryReader.ReadSingle(),
                };

                nameplateData.DsBearing = binaryReader.ReadString(10);
                nameplateData.DsBpfo = binaryReader.ReadSingle();
                nameplateData.DsBpfi = binaryReader.ReadSingle();
                nameplateData.DsBsf = binaryReader.ReadSingle();
                nameplateData.NdsBearing = binaryReader.ReadString(10);
                nameplateData.NdsBpfo = binaryReader.ReadSingle();
                nameplateData.NdsBpfi = binaryReader.ReadSingle();
                nameplateData.NdsBsf = binaryReader.ReadSingle();

                // The CRC is taken right after the last payload field, so any change to the reads
                // above moves where it is read from.
                nameplateData.Crc = binaryReader.ReadAndVerifyCrc();
            }

            return nameplateData;
        }

        /// <summary>
        /// Expects a float, two 16-bit counters, two status bytes and a 32-bit start time, 14 bytes
        /// in all, before the CRC.
        /// </summary>
        internal static SmartSensorCumulative BuildCumulative(byte[] data)
        {
            var cumulativeData = new SmartSensorCumulative();

            using (var binaryReader = new BinaryReaderExt(data, EndianRule.BIG_ENDIAN))
            {
                cumulativeData.TotalPowerConsumed = binaryReader.ReadSingle();
                cumulativeData.OperatingTime = binaryReader.ReadUInt16();
                cumulativeData.NumberOfStarts = binaryReader.ReadUInt16();
                cumulativeData.MotorStatus = binaryReader.ReadByte();
                cumulativeData.PreviousMotorStatus = binaryReader.ReadByte();
                cumulativeData.StartTimeSeconds = binaryReader.ReadUInt32();
                // Taken from the local clock at decode time, not from the payload.
                cumulativeData.Timestamp = DateTime.UtcNow;

                cumulativeData.Crc = binaryReader.ReadAndVerifyCrc();
            }

            return cumulativeData;
        }
        /// <summary>
        /// Fields whose presence or width depends on firmware are read through the helper methods
        /// below. They share this reader, so the call order is the layout order and must not
        /// change. Derived values are filled in after the CRC, and a null motor config leaves
        /// InputPower and Overload at 0.
        /// </summary>
        internal static SmartSensorTrend BuildTrend(byte[] data, SmartSensorMotorConfig smartSensorMotorConfig, string firmwareVersion)
        {
            var trendData = new SmartSensorTrend();

            using (var binaryReader = new BinaryReaderExt(data, EndianRule.BIG_ENDIAN))
            {
                trendData.TimestampSeconds = binaryReader.ReadInt32();
               
                BuildRMSVelocity(binaryReader, trendData, firmwareVersion);

                // Masking widens the signed read to 0..65535. For example, raw 26214 gives 175.72
                // * 0.4 - 46.85 ≈ 23.4, and the full range spans -46.85 to about 128.9.
                var temperatureRaw = binaryReader.ReadInt16() & 0xFFFF;
                trendData.SkinTemperature = (175.72f * temperatureRaw / 65536.0f) - 46.85f;

                trendData.LineFrequency = binaryReader.ReadSingle();
                
                BuildTrendSpeed(binaryReader, trendData, firmwareVersion);

                trendData.BrokenRotor = binaryReader.ReadUInt16();
                trendData.Eccentricity = binaryReader.ReadUInt16();

                BuildKurtosis(binaryReader, trendData, firmwareVersion);
                BuildPeak2Peak(binaryReader, trendData, firmwareVersion);

                BuildTrendTimeIndex(binaryReader, trendData, firmwareVersion);

                BuildTrendExtendedKPIs(binaryReader, trendData, firmwareVersion);

                BuildVoltageIndicators(binaryReader, trendData, firmwareVersion);

                trendData.Crc = binaryReader.ReadAndVerifyCrc();

                // Calculated fields
                trendData.OperatingSlip = MotorSensorUtils.GetOperatingSlip(trendData.LineFrequency, trendData.RunningSpeed);
                trendData.InputPower = MotorSensorUtils.GetOperatingPower(smartSensorMotorConfig, trendData.OperatingSlip);
                trendData.Overload = MotorSensorUtils.GetOverload(trendData.InputPower, smartSensorMotorConfig);
                // GetHealth reads InputPower, so it must run after the power is computed.
                trendData.Health = MotorSensorUtils.GetHealth(trendData);
            }

            return trendData;
        }

        internal static void BuildRMSVelocity(BinaryReaderExt reader, SmartSensorTrend trend, string firmwareVersion)
        {
            const float MEMS_VELOCITY_SENSITIVITY = 32;
            const float STANDARD_GRAVITY = 9810;

            // Each axis is a signed 16-bit count scaled by 32 * 9810 / 8192000 ≈ 0.03832, so raw
            // 1000 becomes about 38.32.
            trend.AccelerationX = reader.ReadInt16() * MEMS_VELOCITY_SENSITIVITY * STANDARD_GRAVITY / 8192000F;
            trend.AccelerationY = reader.ReadInt16() * MEMS_VELOCITY_SENSITIVITY * STANDARD_GRAVITY / 8192000F;
            trend.AccelerationZ = reader.ReadInt16() * MEMS_VELOCITY_SENSITIVITY * STANDARD_GRAVITY / 8192000F;
        }

        internal static void BuildTrendSpeed(BinaryReaderExt reader, SmartSensorTrend trend, string firmwareVersion)
        {
            // Firmware 9.0 and later sends a 16-bit speed plus a bitfield byte, 3 bytes in all,
            // while earlier firmware sends a 4-byte float.
            if (firmwareVersion.ToVersion() >= "9.0".ToVersion())
            {
                trend.RunningSpeed = reader.ReadInt16();
                var speedDataBitfieled = reader.ReadByte();
                trend.SpeedCloseness = speedDataBitfieled.GetBit(0);
                trend.SpeedQuality = speedDataBitfieled.GetBitsValue(1, 2);
                trend.SpeedDirection = speedDataBitfieled.GetBit(3);
            }
            else
            {
                var runningSpeedInRevolutions = reader.ReadSingle();
                // The float is in revolutions per second and is turned into rpm, so 24.5 becomes
                // 1470. A value of -1 is kept unchanged, and GetOperatingSlip then returns 0 for
                // it.
                trend.RunningSpeed = runningSpeedInRevolutions == -1
                    ? runningSpeedInRevolutions
                    : runningSpeedInRevolutions * 60;
            }
        }

        internal static void BuildKurtosis(BinaryReaderExt reader, SmartSensorTrend trend, string firmwareVersion)
        {
            // From 9.3 these are three 4-byte floats; before that they are three single bytes, so
            // the bytes consumed change from 3 to 12.
            if (firmwareVersion.ToVersion() >= "9.3".ToVersion())
            {
                trend.CurrentX = reader.ReadSingle();
                trend.CurrentY = reader.ReadSingle();
                trend.CurrentZ = reader.ReadSingle();
            }
            else
            {
                trend.CurrentX = reader.ReadByte();
                trend.CurrentY = reader.ReadByte();
                trend.CurrentZ = reader.ReadByte();
            }
        }

        internal static void BuildPeak2Peak(BinaryReaderExt reader, SmartSensorTrend trend, string firmwareVersion)
        {
            if (firmwareVersion.ToVersion() >= "9.3".ToVersion())
            {
                // One count is 1/128, so raw 256 gives 2.0. Older firmware reads nothing here and
                // leaves these fields at their defaults.
                const double PEAK2PEAK_SCALING = 0.007812500000d;
                trend.Peak2PeakX = (float)(reader.ReadInt16() * PEAK2PEAK_SCALING);
                trend.Peak2PeakY = (float)(reader.ReadInt16() * PEAK2PEAK_SCALING);
                trend.Peak2PeakZ = (float)(reader.ReadInt16() * PEAK2PEAK_SCALING);
            }
        }

        internal static void BuildTrendTimeIndex(BinaryReaderExt reader, SmartSensorTrend trend, string firmwareVersion)
        {
            if (firmwareVersion.ToVersion() >= "8.5".ToVersion())
            {
                var timeIndexBytes = reader.ReadBytes(3);

                // Three bytes expand to 24 ints of 0 or 1, most significant bit of each byte
                // first.
                trend.TimeIndexData = timeIndexBytes.SelectMany(GetBits).ToArray();
            }
        }

        internal static void BuildTrendExtendedKPIs(BinaryReaderExt reader, SmartSensorTrend trend, string firmwareVersion)
        {
            // Firmware 8.7 and later adds 15 harmonic bytes, five per axis in X, Y, Z order,
            // followed by AmplitudeFs.
            if (firmwareVersion.ToVersion() >= "8.7".ToVersion())
            {
                trend.KPIHarmonicsX1 = reader.ReadByte();
                trend.KPIHarmonicsX2 = reader.ReadByte();
                trend.KPIHarmonicsX3 = reader.ReadByte();
                trend.KPIHarmonicsX4 = reader.ReadByte();
                trend.KPIHarmonicsX5 = reader.ReadByte();
                trend.KPIHarmonicsY1 = reader.ReadByte();
                trend.KPIHarmonicsY2 = reader.ReadByte();
                trend.KPIHarmonicsY3 = reader.ReadByte();
                trend.KPIHarmonicsY4 = reader.ReadByte();
                trend.KPIHarmonicsY5 = reader.ReadByte();
                trend.KPIHarmonicsZ1 = reader.ReadByte();
                trend.KPIHarmonicsZ2 = reader.ReadByte();
                trend.KPIHarmonicsZ3 = reader.ReadByte();
                trend.KPIHarmonicsZ4 = reader.ReadByte();
                trend.KPIHarmonicsZ5 = reader.ReadByte();

                if (firmwareVersion.ToVersion() >= "9.0".ToVersion())
                {
                    // AmplitudeFs is 2 bytes from 9.0 and 1 byte from 8.7 up to 9.0, so every
                    // later field shifts by one byte between these versions.
                    trend.AmplitudeFs = reader.ReadUInt16();
                }
                else
                {
                    trend.AmplitudeFs = reader.ReadByte();
                }

                // This is set only in this branch, so it tells callers whether the KPI fields were
                // filled.
                trend.HasExtendedKPI  = true;
            }
        }

        internal static void BuildVoltageIndicators(BinaryReaderExt reader, SmartSensorTrend trend, string firmwareVersion)
        {
            if (firmwareVersion.ToVersion() >= "9.3".ToVersion())
            {
                // One 32-bit word holds the brown-out count and two 12-bit voltage readings, split
                // at bit offsets 0, 8 and 20.
                var voltageIndiciators = reader.ReadUInt32();
                trend.BrownOutCounter = Convert.ToByte(voltageIndiciators.GetBitsValue(0, 8));
                trend.FullStateVoltage = Convert.ToUInt16(voltageIndiciators.GetBitsValue(8, 12));
                trend.ZeroStateVoltage = Convert.ToUInt16(voltageIndiciators.GetBitsValue(20, 12));
            }
        }

        internal static SmartSensorSelfTest BuildSelfTest(byte[] data, string firmwareVersion)
        {
            var selfTestData = new SmartSensorSelfTest();

            using (var binaryReader = new BinaryReaderExt(data, EndianRule.BIG_ENDIAN))
            {
                var testHeader = binaryReader.ReadByte();

                // The top three bits are the magnetometer flags, and the mask clears bits 5 to 7,
                // leaving the five low error bits. For example, header 0xA3 gives flags 0b101 (X
                // and Z set) and errors 0b00011 (MagError and AccError).
                var selfTestFlags = (byte)(testHeader >> 5);
                var selfTestErrors = (byte)(testHeader & ~(15 << 5));

                selfTestData.MagXFlag = (selfTestFlags & 0x01) == 0x01;
                selfTestData.MagYFlag = ((selfTestFlags >> 1) & 0x01) == 0x01;
                selfTestData.MagZFlag = ((selfTestFlags >> 2) & 0x01) == 0x01;
                selfTestData.MagError = (selfTestErrors & 0x01) == 0x01;
                selfTestData.AccError = ((selfTestErrors >> 1) & 0x01) == 0x01;
                selfTestData.TempBmcError = ((selfTestErrors >> 2) & 0x01) == 0x01;
                selfTestData.TempSiError = ((selfTestErrors >> 3) & 0x01) == 0x01;
                selfTestData.MicError = ((selfTestErrors >> 4) & 0x01) == 0x01;

                // Array initializer elements are evaluated left to right, so the three positive
                // readings are read before the three negative ones.
                selfTestData.AccPositiveDeflection = new[]
                {
                    binaryReader.ReadInt16(),
                    binaryReader.ReadInt16(),
                    binaryReader.ReadInt16()
                };
                selfTestData.AccNegativeDeflection = new[]
                {
                    binaryReader.ReadInt16(),
                    binaryReader.ReadInt16(),
                    binaryReader.ReadInt16()
                };
                // Uses the same conversion as the trend skin temperature.
                selfTestData.TempSi = (175.72f * (binaryReader.ReadInt16() & 0xFFFF) / 65536.0f) - 46.85f;
                // Counts in half-degree steps from 23, so raw 10 gives 28.
                selfTestData.TempBmc = (binaryReader.ReadByte() * 0.5f) + 23;

                // This is an exact string match, not a version comparison. Only "7.8" reads 3072
                // raw 4-byte samples (12288 bytes); any other version string takes the 40-byte
                // processed summary.
                if (firmwareVersion == "7.8")
                {
                    selfTestData.MicrophoneRaw = new int[3072];
                    for (var i = 0; i < 3072; i++)
                    {
                        var temp = binaryReader.ReadInt32();
                        if (((temp & 0xffff0000) >> 16) < 0)
                        {
                            temp = Convert.ToInt32(((temp & 0xffff0000) >> 16) ^ 0xffff0000 | ((temp & 0xffff) <<
                                16));
                        }
                        else
                        {
                            temp = Convert.ToInt32(((temp & 0xffff0000) >> 16) | ((temp & 0xffff) << 16));
                        }

                        // The rearranged word is shifted right by 8 before it is stored.
                        temp >>= 8;
                        selfTestData.MicrophoneRaw[i] = temp;
                    }
                }
                else
                {
                    // Rms, Mean, Min, Max and the six Snrs floats are read in this order.
                    selfTestData.MicrophoneProcessed = new SmartSensorSelfTest.MicrophoneData
                    {
                        Rms = binaryReader.ReadSingle(),
                        Mean = binaryReader.ReadSingle(),
                        Min = binaryReader.ReadInt32(),
                        Max = binaryReader.ReadInt32(),
                        Snrs = new[]
                        {
                            binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle(),
                            binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle()
                        }
                    };
                }

                selfTestData.Checksum = binaryReader.ReadAndVerifyCrc();
            }

            return selfTestData;
        }

        /// <summary>
        /// Reads four floats, 16 bytes. Unlike the other builders, it reads no CRC.
        /// </summary>
        internal static SmartSensorCalibratedData BuildCalibratedData(byte[] data)
        {
            var calibratedData = new SmartSensorCalibratedData();

            using (var binaryReader = new BinaryReaderExt(data, EndianRule.BIG_ENDIAN))
            {
                calibratedData.MeasuredCurrent = binaryReader.ReadSingle();
                calibratedData.CalibratedCurrent = binaryReader.ReadSingle();
                calibratedData.Slip = binaryReader.ReadSingle();
                calibratedData.CalibratedSpeed = binaryReader.ReadSingle();
            }

            return calibratedData;
        }

        internal static SmartSensorTagConfig BuildTagConfig(byte[] data, string firmwareVersion)
        {
            var tagConfiguration = new SmartSensorTagConfig();

            using (var binaryReader = new BinaryReaderExt(data, EndianRule.BIG_ENDIAN))
            {
                // Bits 0-2 are MagRepXY, bits 3-5 MagRepZ and bit 6 DbgLed. For example, 0x5A
                // gives 2, 3 and 1.
                var magConfig = binaryReader.ReadByte();
                tagConfiguration.MagRepXY = (byte)(magConfig & 0x7);
                tagConfiguration.MagRepZ = (byte)((magConfig >> 0x3 & 0x7) & 0x7);
                tagConfiguration.DbgLed = ((magConfig & 0x40) == 0x40) ? (byte)(1) : (byte)(0);

                tagConfiguration.MagRmsThX = binaryReader.ReadByte();
                tagConfiguration.MagRmsThY = binaryReader.ReadByte();
                tagConfiguration.MagRmsThZ = binaryReader.ReadByte();
                // Only 9.0 and later includes this byte, so on older firmware every later field
                // starts one byte earlier.
                if (firmwareVersion?.ToVersion() >= "9.0".ToVersion())
                {
                    tagConfiguration.MagZcStartStop = binaryReader.ReadByte();
                }

                var accSamprate = binaryReader.ReadByte();
                // The low nibble goes to AccSampFreq and the high nibble to AccSampRange.
                tagConfiguration.AccSampFreq = (byte)(accSamprate & 0xF);
                tagConfiguration.AccSampRange = (byte)((accSamprate >> 4) & 0xF);

                tagConfiguration.BleAdvInterval = binaryReader.ReadInt16();

                // Bit 0 is LED enable, bit 1 mode, bits 2-16 on-time and bits 17-31 off-time, 15
                // bits each. For example, 655373 (1 + 3<<2 + 5<<17) gives 1, 0, 3 and 5.
                var bleConfiguration = binaryReader.ReadInt32();
                tagConfiguration.BleLedEn = ((bleConfiguration & 0x1) == 0x1) ? (byte)(1) : (byte)(0);
                tagConfiguration.BleMode = ((bleConfiguration & 0x2) == 0x2) ? (byte)(1) : (byte)(0);
                tagConfiguration.BleOnTime = (short)((bleConfiguration >> (0x2)) & 0x7FFF);
                tagConfiguration.BleOffTime = (short)((bleConfiguration >> (0x2 + 0xF)) & 0x7FFF);

                tagConfiguration.TrendInterval = binaryReader.ReadUInt16();

                tagConfiguration.TagUptimeCount = (short)(binaryReader.ReadInt16() & 0xFFFF);
                tagConfiguration.TagLifetimeCount = (short)(binaryReader.ReadInt16() & 0xFFFF);

                tagConfiguration.Crc = binaryReader.ReadAndVerifyCrc();
            }

            return tagConfiguration;
        }

        /// <summary>
        /// Yields the eight bits of a byte from the most significant down. Doubling shifts the next
        /// bit into the top position, and the byte assignment drops the bit that moves out, so 0xA0
        /// yields 1,0,1,0,0,0,0,0.
        /// </summary>
        private static IEnumerable<int> GetBits(byte value)
        {
            for (var i = 0; i < 8; i++)
            {
                yield return ((value & 0x80) == 0) ? 0 : 1;
                value *= 2;
            }
        }
    }
}
