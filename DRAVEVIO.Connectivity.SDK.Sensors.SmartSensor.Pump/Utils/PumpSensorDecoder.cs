/*
 * Parses the pump sensor's little-endian response payloads into model objects: nameplate, trend,
 * cumulative counters, self-test and tag configuration. Each builder reads fields strictly in wire
 * order from a single BinaryReaderExt, so a skipped or extra read shifts every later field. Trend
 * parsing is split into helpers that share the reader and each consume bytes only for the firmware
 * versions where that block exists, comparing firmwareVersion through System.Version. Nameplate
 * and tag configuration are the inverses of PumpSensorEncoder and must stay in step with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils
{
    internal class PumpSensorDecoder
    {
        /// <summary>
        /// Reads the same layout EncodeWriteNameplateRaw writes, including the motor-type byte only
        /// from firmware 2.1, and finishes with ReadAndVerifyCrc on the trailing checksum.
        /// </summary>
        internal static PumpSensorNameplate BuildNameplate(byte[] data, string firmwareVersion)
        {
            var nameplate = new PumpSensorNameplate();
            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                nameplate.Type = (PumpType)reader.ReadByte();
                nameplate.Model = reader.ReadString(20);
                if (Version.Parse(firmwareVersion) >= Version.Parse("2.1"))
                {
                    nameplate.MotorType = (SpeedControlType)reader.ReadByte();
                }
                nameplate.Voltage = reader.ReadSingle();
                nameplate.Speed = reader.ReadSingle();
                nameplate.Frequency = reader.ReadSingle();
                nameplate.Current = reader.ReadSingle();
                nameplate.Power = reader.ReadSingle();
                nameplate.NumberOfBlades = reader.ReadByte();
                nameplate.RatedFlow = reader.ReadSingle();
                nameplate.MaximumPressure = reader.ReadSingle();
                nameplate.MaximumFluidTempreture = reader.ReadSingle();
                nameplate.HeadPressure = reader.ReadSingle();
                nameplate.Crc = reader.ReadAndVerifyCrc();
            }
            return nameplate;
        }

        /// <summary>
        /// The helper calls must stay in this order because they advance one shared reader; for
        /// firmware 2.5 the variable blocks take 6 bytes of RMS, 2 of skin temperature, 6 of
        /// speeds, 0 of bearings, 12 of the Current fields, 6 of peak-to-peak, 3 of sync data, 3 of
        /// time index and 4 of voltage, 76 bytes in all with the timestamp, seven floats and CRC.
        /// </summary>
        internal static PumpSensorTrend BuildTrend(byte[] data, string firmwareVersion)
        {
            var trend = new PumpSensorTrend();
            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                trend.DateTime = reader.ReadUInt32();
                BuildRMSVelocity(reader, trend, firmwareVersion);
                BuildSkinTemperature(reader, trend, firmwareVersion);
                BuildSpeeds(reader, trend, firmwareVersion);
                BuildBearings(reader, trend, firmwareVersion);
                BuildKurtosis(reader, trend, firmwareVersion);
                BuildPeak2Peak(reader, trend, firmwareVersion);
                trend.BladeProb = reader.ReadSingle();
                trend.FlowTurbulence = reader.ReadSingle();
                trend.Looseness = reader.ReadSingle();
                trend.Misalignment = reader.ReadSingle();
                trend.Cavitation = reader.ReadSingle();
                trend.Unbalance = reader.ReadSingle();
                trend.Clogging = reader.ReadSingle();                
                BuildMotorSyncData(reader, trend, firmwareVersion);
                BuildTimeIndexData(reader, trend, firmwareVersion);
                BuildVoltageIndicators(reader, trend, firmwareVersion);
                // The trailing CRC is stored as read.
                trend.Crc = reader.ReadUInt16();
            }
            return trend;
        }

        internal static void BuildRMSVelocity(BinaryReaderExt reader, PumpSensorTrend trend, string firmwareVersion)
        {
            // Both branches compute raw × 32 × 9810 / 8192000 (4096 × 2000 = 8192000), about
            // 0.03832 per count, so 1000 counts gives about 38.32; only the float rounding order
            // differs. Version comparison is numeric per component, so 2.10 counts as newer than
            // 2.5.
            if (Version.Parse(firmwareVersion) >= Version.Parse("1.5"))
            {
                trend.AccRmsVelX = reader.ReadInt16() * 32f / 4096f * 9810f / 2000f;        // rms velocities                
                trend.AccRmsVelY = reader.ReadInt16() * 32f / 4096f * 9810f / 2000f;        // rms velocities                
                trend.AccRmsVelZ = reader.ReadInt16() * 32f / 4096f * 9810f / 2000f;        // rms velocities                
            }
            else
            {
                trend.AccRmsVelX = reader.ReadInt16() * 32f * 9810f / 8192000f;        // rms velocities                
                trend.AccRmsVelY = reader.ReadInt16() * 32f * 9810f / 8192000f;        // rms velocities                
                trend.AccRmsVelZ = reader.ReadInt16() * 32f * 9810f / 8192000f;        // rms velocities                
            }
        }

        internal static void BuildSkinTemperature(BinaryReaderExt reader, PumpSensorTrend trend, string firmwareVersion)
        {
            if (Version.Parse(firmwareVersion) >= Version.Parse("2.1"))
            {
                var val = reader.ReadUInt16();
                // A raw value of 26214 (about 0.4 of 65536) gives 175.72 × 0.4 − 46.85 ≈ 23.44;
                // older firmware sends no such field and the property is left unset.
                trend.SkinTemperature = (175.72f * val / 65536.0f) - 46.85f;
            }
        }

        internal static void BuildSpeeds(BinaryReaderExt reader, PumpSensorTrend trend, string firmwareVersion)
        {
            // Firmware 2.5 sends three Int16 speeds (6 bytes); 2.4 sends two floats (8 bytes);
            // earlier versions only the running speed as one float (4 bytes).
            if (Version.Parse(firmwareVersion) >= Version.Parse("2.5"))
            {
                trend.InternalSpeed = reader.ReadInt16();
                trend.PumpRunningSpeed = reader.ReadInt16();
                trend.ExternalSpeed = reader.ReadInt16();
            }
            else
            {
                trend.PumpRunningSpeed = reader.ReadSingle();
                if (Version.Parse(firmwareVersion) >= Version.Parse("2.4"))
                {
                    trend.ExternalSpeed = reader.ReadSingle();
                }
            }
        }

        internal static void BuildBearings(BinaryReaderExt reader, PumpSensorTrend trend, string firmwareVersion)
        {
            // Bearing bytes exist only before 2.5; from 2.5 the layout drops them.
            if (Version.Parse(firmwareVersion) < Version.Parse("2.5"))
            {
                trend.BearingX = reader.ReadByte();
                trend.BearingY = reader.ReadByte(); 
                trend.BearingZ = reader.ReadByte();
            }            
        }

        internal static void BuildKurtosis(BinaryReaderExt reader, PumpSensorTrend trend, string firmwareVersion)
        {
            // From 2.5 this block carries three floats, 12 bytes, stored in CurrentX, CurrentY and
            // CurrentZ.
            if (Version.Parse(firmwareVersion) >= Version.Parse("2.5"))
            {
                trend.CurrentX = reader.ReadSingle();
                trend.CurrentY = reader.ReadSingle();
                trend.CurrentZ = reader.ReadSingle();
            }
        }

        internal static void BuildPeak2Peak(BinaryReaderExt reader, PumpSensorTrend trend, string firmwareVersion)
        {
            if (Version.Parse(firmwareVersion) >= Version.Parse("2.5"))
            {
                // Scaling by 0.0078125 divides by 128, so a raw 256 becomes 2.0 and -128 becomes
                // -1.0.
                trend.Peak2PeakX = (float)(reader.ReadInt16() * 0.0078125);
                trend.Peak2PeakY = (float)(reader.ReadInt16() * 0.0078125);
                trend.Peak2PeakZ = (float)(reader.ReadInt16() * 0.0078125);
            }
        }

        internal static void BuildMotorSyncData(BinaryReaderExt reader, PumpSensorTrend trend, string firmwareVersion)
        {
            // Three single bytes, present only from 2.5.
            if (Version.Parse(firmwareVersion) >= Version.Parse("2.5"))
            {
                trend.SyncEnableStatus = reader.ReadByte();
                trend.KPIScanTime = reader.ReadByte();
                trend.T2TScanAttemps = reader.ReadByte();
            }
        }

        internal static void BuildTimeIndexData(BinaryReaderExt reader, PumpSensorTrend trend, string firmwareVersion)
        {
            if (Version.Parse(firmwareVersion) >= Version.Parse("2.0"))
            {
                // Three bytes expand to 24 flags, most significant bit of each byte first; the
                // pre-2.0 branch also consumes three bytes, a UInt16 on-time and a status byte, so
                // later offsets do not depend on which branch ran.
                byte[] timeIndex = reader.ReadBytes(3);
                trend.TimeIndexData = timeIndex.SelectMany(GetBits).ToArray();
            }
            else
            {
                trend.PumpOnTime = reader.ReadUInt16() / 60.0f;     // time is in secs, dividing by 60 so it can be converted to hrs
                trend.PumpStatus = reader.ReadByte();
            }            
        }

        internal static void BuildVoltageIndicators(BinaryReaderExt reader, PumpSensorTrend trend, string firmwareVersion)
        {
            if (Version.Parse(firmwareVersion) >= Version.Parse("2.5"))
            {
                // One UInt32 splits into an 8-bit counter in bits 0–7 and two 12-bit voltages in
                // bits 8–19 and 20–31; those widths fit byte and UInt16, so the Convert calls
                // cannot overflow.
                var voltData = reader.ReadUInt32();
                trend.BrownOutCounter = Convert.ToByte(ByteUtils.GetBitsValue(voltData, 0, 8));
                trend.FullStateVoltage = Convert.ToUInt16(ByteUtils.GetBitsValue(voltData, 8, 12));
                trend.ZeroStateVoltage = Convert.ToUInt16(ByteUtils.GetBitsValue(voltData, 20, 12));
            }
        }

        /// <summary>
        /// Yields the bits from most significant to least by testing 0x80 and then doubling; the
        /// byte multiplication wraps, dropping the bit already emitted. For 0xA0 it yields 1, 0, 1,
        /// 0, 0, 0, 0, 0.
        /// </summary>
        private static IEnumerable<int> GetBits(byte value)
        {
            for (var i = 0; i < 8; i++)
            {
                yield return (value & 0x80) != 0 ? 1 : 0;
                value *= 2;
            }
        }

        /// <summary>
        /// Reads six bytes: total operating time, number of starts, then the CRC, the slice
        /// ReadCumulativeProcessor cuts from its response.
        /// </summary>
        internal static PumpSensorCumulative BuildCumulative(byte[] data)
        {
            var cumulative = new PumpSensorCumulative();

            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                cumulative.TotalOperatingTime = reader.ReadUInt16();
                cumulative.NumberOfStarts = reader.ReadUInt16();
                cumulative.Crc = reader.ReadAndVerifyCrc();
            }

            return cumulative;
        }

        internal static SmartSensorSelfTest BuildSelfTest(byte[] data, string fw)
        {
            var test = new SmartSensorSelfTest();
            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                // The first byte holds three axis flags in bits 5–7 and five error bits in bits
                // 0–4; for 0xA3 the flags are 101, setting MagXFlag and MagZFlag, and the error
                // bits 00011 set MagError and AccError.
                var error = reader.ReadByte();
                byte TriFlags = (byte)(error >> 5);
                byte SelfTestFlag = (byte)(error & 0b00011111);

                test.MagXFlag = (TriFlags & 1) == 1;
                test.MagYFlag = ((TriFlags >> 1) & 1) == 1;
                test.MagZFlag = ((TriFlags >> 2) & 1) == 1;
                test.MagError = (SelfTestFlag & 1) == 1;
                test.AccError = ((SelfTestFlag >> 1) & 1) == 1;
                test.TempBmcError = ((SelfTestFlag >> 2) & 1) == 1;
                test.TempSiError = ((SelfTestFlag >> 3) & 1) == 1;
                test.MicError = ((SelfTestFlag >> 4) & 1) == 1;

                // Array initializers evaluate in element order, so elements 0, 1 and 2 come from
                // consecutive Int16 values, the positive set before the negative.
                test.AccPositiveDeflection = new[]
                {
                    reader.ReadInt16(),
                    reader.ReadInt16(),
                    reader.ReadInt16()
                };

                test.AccNegativeDeflection = new[]
                {
                    reader.ReadInt16(),
                    reader.ReadInt16(),
                    reader.ReadInt16()
                };

                // Same conversion as the trend skin temperature; the next byte counts half-steps
                // above 23, so a raw 10 gives 28.0.
                test.TempSi = (175.72f * reader.ReadUInt16() / 65536.0f) - 46.85f;
                test.TempBmc = reader.ReadByte() * 0.5f + 23.0f;

                // Object initializer members are evaluated in textual order, so the reads follow
                // the wire: two floats, two Int32 values and six floats, 40 bytes before the
                // checksum.
                test.MicrophoneProcessed = new SmartSensorSelfTest.MicrophoneData
                {
                    Rms = reader.ReadSingle(),
                    Mean = reader.ReadSingle(),
                    Min = reader.ReadInt32(),
                    Max = reader.ReadInt32(),
                    Snrs = new float[]
                    {
                        reader.ReadSingle(),
                        reader.ReadSingle(),
                        reader.ReadSingle(),
                        reader.ReadSingle(),
                        reader.ReadSingle(),
                        reader.ReadSingle()
                    }
                };

                test.Checksum = reader.ReadAndVerifyCrc();
            }

            return test;
        }

        /// <summary>
        /// Parse the bytes returned from reading tag config.
        /// </summary>
        /// <param name="data">raw byte array</param>
        internal static SmartSensorTagConfig BuildTagConfig(byte[] data, string firmwareVersion)
        {
            var config = new SmartSensorTagConfig();

            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                var magReps = reader.ReadByte();
                config.MagRepXY = (byte)(magReps & 0x07);
                config.MagRepZ = (byte)(((magReps >> 3) & 0x07) & 0x07);
                // Only bit 6 matters for the debug LED; bit 7 of the first byte is ignored.
                config.DbgLed = (magReps & 0x40) == 0x40 ? Convert.ToByte(1) : Convert.ToByte(0);

                config.MagRmsThX = reader.ReadByte();
                config.MagRmsThY = reader.ReadByte();
                config.MagRmsThZ = reader.ReadByte();

                var accSample = reader.ReadByte();
                config.AccSampFreq = (byte)(accSample & 0x0F);
                // High nibble is the range and low nibble the frequency, so 0x25 decodes to range
                // 2, frequency 5.
                config.AccSampRange = (byte)((accSample >> 4) & 0x0F);

                config.BleAdvInterval = reader.ReadInt16();
                var bleSettings = reader.ReadInt32();
                config.BleLedEn = (bleSettings & 0x0001) == 0x0001 ? Convert.ToByte(1) : Convert.ToByte(0);
                config.BleMode = (bleSettings & 0x0002) == 0x0002 ? Convert.ToByte (1) : Convert.ToByte(0);
                // Masking after the shift keeps 15 bits and removes sign bits that >> copies in
                // from a negative Int32; 393259 decodes to LED 1, mode 1, on time 10 and off time
                // 3.
                config.BleOnTime = (Int16)((bleSettings >> 2) & 0x00007FFF);
                config.BleOffTime = (Int16)((bleSettings >> 17) & 0x00007FFF);
                config.TrendInterval = reader.ReadUInt16();
                config.TagUptimeCount = (Int16)(0xFFFF & reader.ReadInt16());
                config.TagLifetimeCount = (Int16)(0xFFFF & reader.ReadInt16());
                config.Crc = reader.ReadAndVerifyCrc();
            }

            return config;
        }
        
    }
}
