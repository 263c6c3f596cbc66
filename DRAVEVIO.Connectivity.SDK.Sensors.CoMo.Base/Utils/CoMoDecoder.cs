/*
 * Turns byte arrays from a CoMo sensor into model objects, packet-header flags and single values.
 * Most methods wrap the array in a BinaryReaderExt and read fields one after another, so the order
 * of reads in each method is the byte layout of that record. The battery methods compare the
 * firmware string against 5.6.6 to choose between two layouts, and DecodeBatteryMonitoringMatrix
 * passes a slice of its buffer to DecodeBatteryMatrixConfiguration. Several records end with a CRC
 * read through ReadAndVerifyCrc. The class keeps no state, so calls can come in any order.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    internal static partial class CoMoDecoder
    {
        /// <summary>
        /// The error flag, the end-of-transmission flag and the sequence number below all come from
        /// the first header byte, so the header must hold at least one byte.
        /// </summary>
        internal static bool IsError(Byte[] header)
        {
            return header[0].GetBit(0);
        }

        internal static bool IsEot(Byte[] header)
        {
            return header[0].GetBit(1);
        }

        internal static int GetSequenceNumber(Byte[] header)
        {
            // Reads the field that GetBitsValue(2, 2) selects from the first header byte; the same
            // call in DecodeBatteryMode reads byte 4 of manufacturer data instead.
            return header[0].GetBitsValue(2, 2);
        }

        internal static CoMoTagConfig BuildTagConfig(byte[] data)
        {
            // Fields are read in wire order: three one-byte thresholds, two floats, then fast and
            // slow advertising pairs of UInt16 and UInt32, off duration and trend interval. That
            // is 29 bytes, with the CRC after them.
            var result = new CoMoTagConfig();
            using (var reader = new BinaryReaderExt(data))
            {
                result.RmsThrshldX = reader.ReadByte();
                result.RmsThrshldY = reader.ReadByte();
                result.RmsThrshldZ = reader.ReadByte();

                result.AccSampFreq = reader.ReadSingle();
                result.MagSampFreq = reader.ReadSingle();

                result.BleFastAdvInterval = reader.ReadUInt16();
                result.BleFastAdvDuration = reader.ReadUInt32();

                result.BleSlowAdvInterval = reader.ReadUInt16();
                result.BleSlowAdvDuration = reader.ReadUInt32();

                result.BleOffDuration = reader.ReadUInt32();

                result.TrendInterval = reader.ReadUInt16();

                result.CrcField = reader.ReadAndVerifyCrc();
            }

            return result;
        }

        internal static CoMoBatteryMonitoringMatrix DecodeBatteryMonitoringMatrix(byte[] data, string firmware)
        {
            var result = new CoMoBatteryMonitoringMatrix();

            using (var reader = new BinaryReaderExt(data))
            {
                // Firmware older than 5.6.6 puts a 60-byte matrix configuration first: 13 entries
                // of 4 bytes plus two 4-byte floats, or 52 + 8 = 60.
                if (firmware.ToVersion() < "5.6.6".ToVersion())
                {
                    result.BatteryMatrixConfig = DecodeBatteryMatrixConfiguration(reader.ReadBytes(60), firmware);
                }
                else
                {
                    // From 5.6.6 on, the leading 60 bytes are still present but are skipped so the
                    // readers below stay aligned; the configuration is read from later in the
                    // buffer.
                    reader.ReadBytes(60);
                }
                
                // These 20 bytes (8 + 4 + 4 + 4) sit at the same position in both layouts.
                result.SystemOnTimeMilliseconds = reader.ReadUInt64();
                result.ConsumedBatteryChargeAh = reader.ReadSingle();
                result.MovingAverageConsumptionAh = reader.ReadSingle();          

                result.RemainingBatteryLifetime = reader.ReadInt32();

                if(firmware.ToVersion() >= "5.6.6".ToVersion())
                {
                    // The newer configuration takes 362 bytes: 17 entries of 12 bytes (204), two
                    // floats (8) and 150 trailing bytes, so 204 + 8 + 150 = 362.
                    result.BatteryMatrixConfig = DecodeBatteryMatrixConfiguration(reader.ReadBytes(362), firmware);
                    reader.ReadAndVerifyCrc();
                }
            }

            return result;
        }

        internal static CoMoBatteryMatrixConfig DecodeBatteryMatrixConfiguration(byte[] data, string firmware)
        {
            var result = new CoMoBatteryMatrixConfig();

            result.BatteryMonitoringList = new List<CoMoBatteryMatrixEntry>();

            // The entry count sets both the number of reads and whether each entry carries a time,
            // so older and newer buffers of the same length would decode differently.
            var loops = firmware.ToVersion() >= "5.6.6".ToVersion() ? 17 : 13;

            using (var reader = new BinaryReaderExt(data))
            {
                for (int i = 0; i < loops; i++)
                {
                    // The initializer runs in written order, so each entry reads its float current
                    // before its UInt64 time. Swapping these members would misalign every later
                    // read. For 13 entries the time stays 0 and no bytes are consumed for it.
                    result.BatteryMonitoringList.Add(new CoMoBatteryMatrixEntry
                    {
                        Operation = i,
                        AvgCurrentAmps = reader.ReadSingle(),
                        TimeMS = loops == 17 ? reader.ReadUInt64() : 0
                    });
                }
                // These two floats come right after the last entry, at byte 52 in the old layout
                // or byte 204 in the new one.
                result.BatteryInitalChargeAh = reader.ReadSingle();
                result.BatteryLeakageAt25DegAh = reader.ReadSingle();

                if (firmware.ToVersion() >= "5.6.6".ToVersion())
                {
                    // The 150 bytes after the battery constants are consumed and discarded, which
                    // keeps the byte count equal to the 362-byte slice.
                    reader.ReadBytes(150);
                }
            }

            return result;
        }

        internal static List<CoMoRawDataResult> BuildRawDataResult(byte[] data)
        {
            var result = new List<CoMoRawDataResult>();

            using (var reader = new BinaryReaderExt(data))
            {
                // Each record is a 32-byte header followed by BufferSize payload bytes. The loop
                // stops while one byte is still unread, so a lone trailing byte is ignored. An
                // empty array gives Length - 1 = -1, the test fails at once, and the result is an
                // empty list.
                while (reader.BaseStream.Position < reader.BaseStream.Length - 1)
                {
                    var rawResult = new CoMoRawDataResult
                    {
                        Header = BuildRawHeader(reader.ReadBytes(32))
                    };

                    // BufferSize, not PayloadSize, sets how far the reader advances. It therefore
                    // decides where the next header starts.
                    rawResult.Bytes = reader.ReadBytes((int)rawResult.Header.BufferSize);

                    result.Add(rawResult);
                }
            }

            return result;
        }

        internal static CoMoRawDataBufferHeader BuildRawHeader(byte[] data)
        {
            var result = new CoMoRawDataBufferHeader();

            using (var reader = new BinaryReaderExt(data))
            {
                // The fields take 4+4+2+4+1+1+4+4+2+2+4 = 32 bytes, which is exactly the slice
                // BuildRawDataResult passes in.
                result.BufferSize = reader.ReadUInt32();
                result.Timestamp = reader.ReadUInt32();
                result.TimestampMs = reader.ReadUInt16();
                result.DataRate = reader.ReadSingle();
                result.DataType = reader.ReadByte();
                result.DataHealth = reader.ReadByte();
                result.PayloadSize = reader.ReadUInt32();
                result.Resolution = reader.ReadSingle();
                result.UnitOfMeasure = reader.ReadUInt16();
                result.NoOfSamples = reader.ReadUInt16();
                result.CalibrationConstant = reader.ReadSingle();
            }

            return result;
        }

        internal static string GetFirmwareVersion(byte[] data)
        {
            // The version text is taken straight from the bytes through ToSanitizedString, without
            // a reader.
            return data.ToSanitizedString();
        }

        internal static CoMoPasskey GetAuthenticationResult(byte[] data)
        {
            var result = new CoMoPasskey();

            using (var reader = new BinaryReaderExt(data))
            {
                // Three single bytes in order: user request, sensor reply, role.
                result.UserRequest = reader.ReadByte();
                result.SensorReply = reader.ReadByte();
                result.Role = reader.ReadByte();
            }

            return result;
        }

        internal static float BuildBatteryVoltage(byte[] data)
        {
            using (var reader = new BinaryReaderExt(data))
            {
                return reader.ReadSingle();
            }
        }

        /// <summary>
        /// Three consecutive UInt32 values, 12 bytes in all.
        /// </summary>
        internal static ComoRtcConfig BuildRtcConfig(byte[] data)
        {
            var result = new ComoRtcConfig();

            using (var reader = new BinaryReaderExt(data))
            {
                result.EpochTime = reader.ReadUInt32();
                result.MicroSeconds = reader.ReadUInt32();
                result.Status = reader.ReadUInt32();
            }

            return result;
        }

        /// <summary>
        /// Yields the bits most significant first by testing the 128 bit and then shifting left.
        /// The compound multiply wraps back into a byte and drops the bit already yielded. For
        /// example, 5 (00000101) yields 0,0,0,0,0,1,0,1.
        /// </summary>
        internal static IEnumerable<int> GetBits(byte value)
        {
            for (int i = 0; i < 8; i++)
            {
                yield return (value & 128) == 0 ? 0 : 1;
                value *= 2;
            }
        }    

        internal static CoMoSelfTest BuildSelfTest(byte[] data)
        {
            var result = new CoMoSelfTest();

            using (var reader = new BinaryReaderExt(data))
            {
                // The first 32 bytes are a 4-byte time, a 6-byte BLE MAC, a 16-byte BLE name and a
                // 6-byte WirelessHART MAC, kept as raw byte arrays.
                result.Time = reader.ReadUInt32();

                result.BLEMacAddress = reader.ReadBytes(6);
                result.BLEName = reader.ReadBytes(16);
                result.WirelessHARTMacAddr = reader.ReadBytes(6);

                // Each subsystem block starts with a UInt16 health word passed to its health
                // type's constructor, followed by that block's measurements. The nested
                // initializers run top to bottom, so block order and member order together form
                // the wire layout, and reordering any member shifts every field after it.
                result.SensorSelfTestData = new CoMoSelfTest.CoMoSelfTestData
                {
                    WhChipSelfTest = new CoMoSelfTest.CoMoWHChipSelfTest
                    {
                        Health = new CoMoSelfTest.WHChipSelfTestHealth(reader.ReadUInt16()),
                        ApiVersion = reader.ReadByte(),
                        SerialNumber = reader.ReadBytes(8),
                        HwModel = reader.ReadByte(),
                        HwRevision = reader.ReadByte(),
                        SwMajorRevision = reader.ReadByte(),
                        SwMinorRevision = reader.ReadByte(),
                        SwPatchNumber = reader.ReadByte(),
                        SwBuildNumber = reader.ReadBytes(2),
                    },

                    ExFlashSelfTest = new CoMoSelfTest.CoMoExFlashSelfTest
                    {
                        Health = new CoMoSelfTest.ExFlashSelfTestHealth(reader.ReadUInt16()),
                    },

                    RTCSelfTest = new CoMoSelfTest.CoMoRTCSelfTest
                    {
                        Health = new CoMoSelfTest.RTCSelfTestHealth(reader.ReadUInt16()),
                        ComoTime = reader.ReadUInt32()
                    },

                    McuSelfTest = new CoMoSelfTest.CoMoMcuSelfTest
                    {
                        Health = new CoMoSelfTest.McuSelfTestHealth(reader.ReadUInt16()),
                        MeasureTemperature = reader.ReadUInt32()
                    },

                    NarrowBandAccSelfTest = new CoMoSelfTest.CoMoNarrowBandAccSelfTest
                    {
                        Health = new CoMoSelfTest.NarrowBandAccSelfTestHealth(reader.ReadUInt16()),
                        RmsX = reader.ReadSingle(),
                        MinX = reader.ReadInt16(),
                        MaxX = reader.ReadInt16(),
                        AverageX = reader.ReadInt16(),
                        RmsY = reader.ReadSingle(),
                        MinY = reader.ReadInt16(),
                        MaxY = reader.ReadInt16(),
                        AverageY = reader.ReadInt16(),
                        RmsZ = reader.ReadSingle(),
                        MinZ = reader.ReadInt16(),
                        MaxZ = reader.ReadInt16(),
                        AverageZ = reader.ReadInt16()
                    },

                    WideBandAccSelfTest = new CoMoSelfTest.CoMoWideBandAccSelfTest
                    {
                        Health = new CoMoSelfTest.WideBandAccSelfTestHealth(reader.ReadUInt16()),
                        Rms = reader.ReadSingle(),
                        Min = reader.ReadInt16(),
                        Max = reader.ReadInt16(),
                        Average = reader.ReadInt16()
                    },

                    MagnetometerSelfTest = new CoMoSelfTest.CoMoMagnetometerSelfTest
                    {
                        Health = new CoMoSelfTest.MagnetometerSelfTestHealth(reader.ReadUInt16()),
                        RmsX = reader.ReadSingle(),
                        MinX = reader.ReadInt16(),
                        MaxX = reader.ReadInt16(),
                        AverageX = reader.ReadInt16(),
                        RmsY = reader.ReadSingle(),
                        MinY = reader.ReadInt16(),
                        MaxY = reader.ReadInt16(),
                        AverageY = reader.ReadInt16(),
                        RmsZ = reader.ReadSingle(),
                        MinZ = reader.ReadInt16(),
                        MaxZ = reader.ReadInt16(),
                        AverageZ = reader.ReadInt16(),
                    },

                    DigitalMicSelfTest = new CoMoSelfTest.CoMoDigitalMicSelfTest
                    {
                        Health = new CoMoSelfTest.DigitalMicSelfTestHealth(reader.ReadUInt16()),
                        Rms = reader.ReadSingle(),
                        Min = reader.ReadInt16(),
                        Max = reader.ReadInt16(),
                        Average = reader.ReadInt16(),
                    },

                    TemperatureSelfTest = new CoMoSelfTest.CoMoTemperatureSelfTest
                    {
                        Health = new CoMoSelfTest.TemperatureSelfTestHealth(reader.ReadUInt16()),
                        SkinTemperature = reader.ReadSingle()
                    },

                    RSSISelfTestSelfTest = new CoMoSelfTest.CoMoRSSISelfTestSelfTest()
                    {
                        Health = new CoMoSelfTest.RSSISelfTestSelfTestHealth(reader.ReadUInt16()),
                        CoMoFetchedRSSIdBm = reader.ReadSByte(),
                        CoMoFetchedRSSIChannelIndexdBm = reader.ReadSByte(),
                    }
                };

                // The CRC is read only after every self-test block, so it follows the last RSSI
                // byte.
                result.Crc = reader.ReadAndVerifyCrc();
            }

            return result;
        }

        /// <summary>
        /// The return type is nullable, but this path returns a value read from the data whenever
        /// it returns at all.
        /// </summary>
        internal static float? BuildCalibrationOffset(byte[] data)
        {
            using (var reader = new BinaryReaderExt(data))
            {
                return reader.ReadSingle();
            }
        }

        internal static CoMoCalibrationMEMSOffset BuildCalibrationMEMSOffset(byte[] data)
        {
            var result = new CoMoCalibrationMEMSOffset();

            // Three floats in X, Y, Z order, 12 bytes, are wrapped in a constant-data object and
            // attached to the result.
            var calibrationConstantData = new CoMoCalibrationConstantData();

            using (var reader = new BinaryReaderExt(data))
            {
                calibrationConstantData.CalibrationConstantX = reader.ReadSingle();
                calibrationConstantData.CalibrationConstantY = reader.ReadSingle();
                calibrationConstantData.CalibrationConstantZ = reader.ReadSingle();
            }

            result.CalibrationData = calibrationConstantData;

            return result;
        }

        internal static CoMoBatteryMode DecodeBatteryMode(Byte[] manufacturerData)
        {
            // Needs at least five bytes of manufacturer data. The extracted value is cast to the
            // enum without any check, so an undefined value passes through as a plain number.
            byte upperHalf = manufacturerData[4];
            return (CoMoBatteryMode)upperHalf.GetBitsValue(2, 2);
        }
    }
}
