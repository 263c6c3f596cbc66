/*
 * Parses byte replies from the handheld sensor into strings and model objects. Text-style replies
 * for state, object temperature, variables and the clock skip a fixed-length header and read ASCII
 * characters, often as hex pairs. Raw-data and measurement-info replies first go through
 * HandHeldEncoding.GetDecodedBytes. They are then read as little-endian binary: a 3-byte header, a
 * module byte, a 3-byte size field, the payload, a CRC check and a terminating byte. Measurement
 * info also turns base, divisor and downsampling values into sample frequencies from the
 * McuFrequency constant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils
{
    /// <summary>
    /// Static helper class to decode a received packet from HandHeld sensor device
    /// </summary>
    internal static class HandHeldDecoder
    {
        private const int McuFrequency = 84000000;
        private const int DefaultTachoFrequency = 5000;

        public static bool IsEot(byte[] data)
        {
            // Only the last byte is checked; an empty array gives LastOrDefault's 0, so the result
            // is false.
            return Convert.ToChar(data.LastOrDefault()) == '\r';
        }

        public static string DecodeString(this byte[] data)
        {
            // A null or empty array gives an empty string rather than reaching HandHeldEncoding.
            return data == null || !data.Any() ? string.Empty : HandHeldEncoding.GetString(data);
        }

        /// <summary>
        /// Store data to be converted to float
        /// </summary>
        /// <param name="data">Tachyon data that is converted to float</param>
        /// <returns>Converted value to float</returns>
        public static float HexStringToFloat(string data)
        {
            // Eight hex characters give the four bytes of one float, which are read most
            // significant byte first.
            var byteArray = data.HexStringToByteArray();
            return byteArray.ToSingle(EndianRule.BigEndian);
        }

        public static string DecodeRTC(byte[] data)
        {
            if (data == null || data.Length < 1)
            {
                return string.Empty;
            }
            // The 5 header bytes are skipped, and the 14 characters read match the yyyyMMddHHmmss
            // text that HandHeldEncoder.EncodeRtc writes; a shorter reply yields a shorter string
            // instead of throwing.
            return Encoding.ASCII.GetString(data.Skip(5).Take(14).ToArray());
        }

        /// <summary>
        /// Decoding received device state
        /// </summary>
        /// <param name="data">Data to be decoded</param>
        /// <returns>Decoded device state</returns>
        public static HandHeldSensorState DecodeState(byte[] data)
        {
            var stateInformation = new HandHeldSensorState();
            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                // After the 5-byte header, each field is two hex characters that form one byte.
                var headerResponse = reader.ReadBytes(5);
                stateInformation.CurrentScenario = (Scenario)reader.ReadString(2).HexStringToByte();

                // The state byte is read before the warning but classified after it; this order
                // follows the wire layout.
                var rawState = reader.ReadString(2).HexStringToByte();
                stateInformation.WarningCode = (WarningCode)reader.ReadString(2).HexStringToByte();
                // Values of 128 and above are error codes, and lower ones are normal states. For
                // example, "85" gives 133, which sets ErrorCode, and the other property keeps its
                // default.
                if (rawState >= 128)
                    stateInformation.ErrorCode = (ErrorState)rawState;
                else
                    stateInformation.State = (ShowOffState)rawState;
            }
            return stateInformation;

        }
        /// <summary>
        /// Decoding received RFID info
        /// </summary>
        /// <param name="data">Data to be decoded</param>
        /// <returns>Decoded RFID info</returns>
        public static HandHeldRFIDInfo DecodeRFIDInfo(byte[] data)
        {
            var sensorInfo = new HandHeldRFIDInfo
            {
                Status = Convert.ToInt32(Encoding.ASCII.GetString(data.Take(2).ToArray()))
            };
            if (sensorInfo.Status == 2)
            {
                // Only status 2 carries text: the bytes after the status, up to the first carriage
                // return.
                sensorInfo.Information = DecodeString(data.Skip(2).TakeWhile(c => Convert.ToChar(c) != '\r').ToArray());
            }
            else
            {
                sensorInfo.Information = string.Empty;
            }
            return sensorInfo;
        }

        /// <summary>
        /// Decoding received object temperature
        /// </summary>
        /// <param name="data">Data to be decoded</param>
        /// <returns>Decoded object temperature</returns>
        public static ObjectTemperature DecodeObjectTemperature(byte[] data)
        {

            var sensorInfo = new ObjectTemperature();
            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                var headerResponse = reader.ReadBytes(5);
                // Eight hex characters hold the temperature float; the flag is true only for the
                // exact text "01".
                sensorInfo.Temperature = HexStringToFloat(reader.ReadString(8));
                sensorInfo.Save = reader.ReadString(2) == "01";
            }
            return sensorInfo;

        }

        public static string DecodeVariable(byte[] data)
        {
            var variable = string.Empty;

            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                var headerResponse = reader.ReadBytes(9);
                // The 9-byte header and one trailing byte are excluded, so a 20-byte reply yields
                // 10 bytes of variable text.
                var dataSize = data.Length - headerResponse.Length - 1;
                variable = reader.ReadBytes(dataSize).DecodeString();
            }

            return variable;
        }

        public static HandHeldRawDataResponse DecodeRawData(byte[] data, HandHeldRawDataType rawDataType, out int rawDataSize)
        {
            var handHeldRawDataResponse = new HandHeldRawDataResponse(rawDataType);
            // The bytes must be decoded before reading, because every offset below refers to the
            // decoded buffer.
            var decodedData = HandHeldEncoding.GetDecodedBytes(data);

            using (var reader = new BinaryReaderExt(decodedData, EndianRule.LittleEndian))
            {
                var packetHeader = reader.ReadBytes(3);
                var moduleCode = reader.ReadByte();
                var dataSize = reader.ReadBytes(3);
                // Whatever remains after the 7 header bytes, minus the last two, is payload. For
                // example, 17 decoded bytes leave 8 payload bytes, which is four 16-bit values.
                // The out value counts bytes, not values.
                rawDataSize = (int)(reader.BaseStream.Length - reader.BaseStream.Position - 2);
                var rawPayload = reader.ReadBytes(rawDataSize);
                // Only LowendAccelerometerM1M2 samples are signed; all other types are read as
                // unsigned 16-bit. Both are widened to int.
                handHeldRawDataResponse.Values = rawDataType == HandHeldRawDataType.LowendAccelerometerM1M2 ?
                        ConvertBytesToValues(rawPayload, p => p.ReadInt16()) : ConvertBytesToValues(rawPayload, p => p.ReadUInt16());

                // The CRC is read after the payload, so the reader must sit exactly at its
                // position.
                reader.ReadAndVerifyCrc();
                var terminatingChar = reader.ReadByte();
            }

            return handHeldRawDataResponse;
        }

        public static HandHeldMeasurementInformation DecodeMeasurementInfo(byte[] data)
        {
            var measurementInfo = new HandHeldMeasurementInformation();
            var decodedData = HandHeldEncoding.GetDecodedBytes(data);

            using (var reader = new BinaryReaderExt(decodedData, EndianRule.LittleEndian))
            {
                var packetHeader = reader.ReadBytes(3);
                var moduleCode = reader.ReadByte();
                var dataSize = reader.ReadBytes(3);

                measurementInfo.StructureName = reader.ReadString(4);
                // The year read is shifted by 2000, so a stored 24 becomes 2024.
                measurementInfo.MeasurementDate = reader.ReadDateTime().AddYears(2000);
                // Each tag is four bytes printed as hex with a 0x prefix.
                measurementInfo.RfidTag1 = "0x" + reader.ReadBytes(4).ByteArrayToString();
                measurementInfo.RfidTag2 = "0x" + reader.ReadBytes(4).ByteArrayToString();
                measurementInfo.RecordingTime = reader.ReadByte(); // seconds
                measurementInfo.NumberOfContinousTemperature = reader.ReadUInt16();

                // The floats below must be read in this exact order, because a change shifts every
                // later field and the CRC position.
                measurementInfo.TachoM0ScaleFactor = reader.ReadSingle();
                measurementInfo.TemperatureM0ScaleFactor = reader.ReadSingle();

                measurementInfo.MagnetometerM1XScaleFactor = reader.ReadSingle();
                measurementInfo.MagnetometerM1YScaleFactor = reader.ReadSingle();
                measurementInfo.MagnetometerM1ZScaleFactor = reader.ReadSingle();

                measurementInfo.MagnetometerM2XScaleFactor = reader.ReadSingle();
                measurementInfo.MagnetometerM2YScaleFactor = reader.ReadSingle();
                measurementInfo.MagnetometerM2ZScaleFactor = reader.ReadSingle();

                measurementInfo.AccelerometerHEM1ScaleFactor = reader.ReadSingle();
                measurementInfo.AccelerometerHEM2ScaleFactor = reader.ReadSingle();

                measurementInfo.UltrasonicM1ScaleFactor = reader.ReadSingle();
                measurementInfo.UltrasonicM2ScaleFactor = reader.ReadSingle();

                measurementInfo.AccelerometerM1XScaleFactor = reader.ReadSingle();
                measurementInfo.AccelerometerM1YScaleFactor = reader.ReadSingle();
                measurementInfo.AccelerometerM1ZScaleFactor = reader.ReadSingle();

                measurementInfo.AccelerometerM2XScaleFactor = reader.ReadSingle();
                measurementInfo.AccelerometerM2YScaleFactor = reader.ReadSingle();
                measurementInfo.AccelerometerM2ZScaleFactor = reader.ReadSingle();

                // The frequency parameters come as int32 base and divisor pairs; the low-end
                // accelerometer and magnetometer share one base.
                var highendAccFreqBaseM1 = reader.ReadInt32();
                var highendAccFreqDivM1 = reader.ReadInt32();

                var lowendopticalFreqBase = reader.ReadInt32();

                var lowendFreqBaseM1M2 = reader.ReadInt32();
                var lowendAccFreqDivM1M2 = reader.ReadInt32();
                var lowendMagFreqDivM1M2 = reader.ReadInt32();

                var highendAccFreqBaseM2 = reader.ReadInt32();
                var highendAccFreqDivM2 = reader.ReadInt32();

                // These four values are read only to advance the stream to the downsampling bytes.
                reader.ReadInt32();//not needed as of now
                reader.ReadInt32();//not needed as of now
                reader.ReadInt32();//not needed as of now
                reader.ReadInt32();//not needed as of now

                // One high-end downsampling rate is used for both M1 and M2.
                var highendDownsamplingRate = reader.ReadByte();
                var lowendOpticalDownsamplingRate = reader.ReadByte();
                var lowendAccDownsamplingRate = reader.ReadByte();
                var lowendMagDownsamplingRate = reader.ReadByte();

                measurementInfo.HighendAccFrequencyM1 = CalculateFrequencyFromBase(highendAccFreqBaseM1, highendAccFreqDivM1, highendDownsamplingRate);
                measurementInfo.HighendAccFrequencyM2 = CalculateFrequencyFromBase(highendAccFreqBaseM2, highendAccFreqDivM2, highendDownsamplingRate);

                // The shared low-end chip passes commonChip as true, so these frequencies are not
                // halved.
                measurementInfo.LowendAccFrequencyM1M2 = CalculateFrequencyFromBase(lowendFreqBaseM1M2, lowendAccFreqDivM1M2, lowendAccDownsamplingRate, true);
                measurementInfo.MagnetometerFrequencyM1M2 = CalculateFrequencyFromBase(lowendFreqBaseM1M2, lowendMagFreqDivM1M2, lowendMagDownsamplingRate, true);
                // The tacho frequency is a fixed default and is not taken from the reply.
                measurementInfo.TachoFrequency = DefaultTachoFrequency;

                // This byte is read only to reach the CRC.
                reader.ReadByte();//not needed as of now
                reader.ReadAndVerifyCrc();
                var terminatingChar = reader.ReadByte();
            }
            return measurementInfo;
        }

        private static List<int> ConvertBytesToValues(byte[] data, Func<BinaryReaderExt, int> readerFunc)
        {
            var responseData = new List<int>();
            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                // Values are read until the stream ends, so the list length follows the payload
                // size.
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    responseData.Add(readerFunc(reader));
                }
            }
            return responseData;
        }

        private static float CalculateFrequencyFromBase(int baseFrequency, int divisor, byte downsamplingRate, bool commonChip = false)
        {
            // Worked example: base 83, divisor 10 and rate 2 give 84,000,000 / 84 / 10 / 2 =
            // 50,000, which is halved to 25,000 when commonChip is false. The arithmetic is float,
            // so a zero divisor or rate gives infinity instead of throwing.
            float frequency = McuFrequency / (baseFrequency + 1.0f) / divisor / downsamplingRate;
            if (!commonChip)
                frequency /= 2;
            return frequency;
        }
    }
}
