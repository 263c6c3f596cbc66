/*
 * Parses replies from the drive, whose fields are fixed-width runs of ASCII hex characters read in
 * sequence through a BinaryReaderExt. ValidateResponse checks the reply byte, the address, the
 * command echo and the checksum, reusing the request factory's checksum. The Decode methods turn
 * payloads into a record count, a measurement record or a nameplate, scaling some fields and
 * mapping status bits. Each ReadBytes call advances the reader, so the order of the reads fixes
 * the field layout.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils
{
    internal class EcmDriveDecoder
    {
        /// <summary>
        /// Five bytes precede the count: the reply byte, two address bytes and two command bytes,
        /// which is the same header ValidateResponse reads.
        /// </summary>
        internal const int RecordsCountPosition = 5;
        internal const int RecordsCountSize = 4;
        internal const int RecordSequencePosition = 9;
        internal const int RecordSequenceSize = 2;
        internal const int NameplateIndexPosition = 5;
        internal const int NameplateIndexSize = 2;

        internal static int DecodeRecordsCount(byte[] source)
        {
            var bytes = new byte[RecordsCountSize];
            source = source.Skip(RecordsCountPosition).ToArray();
            // Array.Copy throws if fewer than nine bytes were supplied.
            Array.Copy(source, bytes, RecordsCountSize);
            return bytes.AsciiToInt32();
        }

        internal static EcmDriveRecord DecodeRecord(byte[] data)
        {
            var result = new EcmDriveRecord();

            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                result.Timestamp = reader.ReadBytes(8).AsciiToUInt32();
                result.DriveTemperature = reader.ReadBytes(2).AsciiToSByte();
                result.AmbTemperature = reader.ReadBytes(2).AsciiToSByte();
                result.DcBusRippleVoltage = reader.ReadBytes(2).AsciiToByte();
                result.DigitalInputStatus = reader.ReadBytes(2).AsciiToByte();
                result.DcBusVoltage = reader.ReadBytes(4).AsciiToInt32();
                // This is integer division: "0E10" is 3600, giving 60.
                result.MotorOutputSpeed = 
                    reader.ReadBytes(4).AsciiToInt16()/60;
                result.MotorOutputVoltage = reader.ReadBytes(4).AsciiToInt32();
                // The value is in tenths: "0064" is 100, giving 10.0.
                result.MotorOutputCurrent = reader.ReadBytes(4).AsciiToInt32()/(float) 10;
                result.MotorOutputTorque = reader.ReadBytes(4).AsciiToInt32();
                result.MotorOutputPower = reader.ReadBytes(4).AsciiToInt32()/(float) 100;
                var driveStatusWord = reader.ReadBytes(2).AsciiToByte();
                var driveErrorWord = reader.ReadBytes(2).AsciiToByte();

                // The checks run in order, and each later match overwrites DriveStatus, so 0x41
                // (bits 0 and 6) ends as ReadyToRun. With none of bits 0, 1, 5 or 6 set, the
                // status keeps the value the new record started with.
                if (ByteUtils.GetBit(driveStatusWord, 0))
                    result.DriveStatus = EcmDriveStatus.Running;
                if (ByteUtils.GetBit(driveStatusWord, 1))
                {
                    result.DriveStatus = EcmDriveStatus.TripCondition;
                    // The error code is kept even if bit 5 or 6 later replaces the TripCondition
                    // status.
                    result.DriveStatusErrorCode = driveErrorWord;
                }
                if (ByteUtils.GetBit(driveStatusWord, 5))
                    result.DriveStatus = EcmDriveStatus.Standby;
                if (ByteUtils.GetBit(driveStatusWord, 6))
                    result.DriveStatus = EcmDriveStatus.ReadyToRun;

                return result;
            }
        }

        internal static EcmDriveNameplate DecodeNameplate(byte[] data)
        {
            var result = new EcmDriveNameplate();
            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                // The hex field is stored as a decimal string.
                result.DriveId = reader.ReadBytes(4).AsciiToInt32().ToString();
                result.SoftwareVersion = GetSoftwareVersion(reader.ReadBytes(4).AsciiToInt32().ToString());
                // Two characters between the version and the power unit are skipped.
                reader.ReadBytes(2);
                result.PowerUnit = reader.ReadBytes(2).AsciiToByte();
                result.PowerRating = reader.ReadBytes(4).AsciiToInt32()/(float) 100;
                // The four fields are padded to 2, 4, 2 and 3 decimal digits, giving an 11-digit
                // serial. A value with more digits than its width throws ArgumentException.
                result.SerialNumber = reader.ReadBytes(4).AsciiToInt32().ToStringWithLength(2);
                result.SerialNumber += reader.ReadBytes(4).AsciiToInt32().ToStringWithLength(4);
                result.SerialNumber += reader.ReadBytes(4).AsciiToInt32().ToStringWithLength(2);
                result.SerialNumber += reader.ReadBytes(4).AsciiToInt32().ToStringWithLength(3);
                result.MotorRatedFrequency = reader.ReadBytes(4).AsciiToInt32();
                result.MotorRatedVoltage = reader.ReadBytes(4).AsciiToInt32();
                result.MotorRatedCurrent = reader.ReadBytes(4).AsciiToInt32() / (float)10;
                result.MotorRatedSpeed = reader.ReadBytes(4).AsciiToInt32();
                // Sixteen characters are skipped before the descriptor.
                reader.ReadBytes(16);
                result.Descriptor = string.Empty;
                // Two blocks of sixteen two-character hex codes are each turned into one char.
                // Zero codes are dropped, so a padded name comes out without NUL characters.
                for (var i = 0; i < 16; i++)
                {
                    var ch = (char)reader.ReadBytes(2).AsciiToInt32();
                    if (ch != 0)
                        result.Descriptor += ch;
                }
                for (var i = 0; i < 16; i++)
                {
                    var ch = (char)reader.ReadBytes(2).AsciiToInt32();
                    if (ch != 0)
                        result.Descriptor += ch;
                }
                return result;
            }
        }

        internal static bool ValidateResponse(byte[] data, byte[] expectedCommand, out EcmError error)
        {
            error = null;
            using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                if (reader.ReadByte() != CommandsConstants.Reply)
                {
                    error = new EcmError(EcmErrorType.ReplyHeaderMismatch);
                    return false;
                }
                if (reader.ReadByte() != CommandsConstants.Address[0] || reader.ReadByte() != CommandsConstants.Address[1])
                {
                    error = new EcmError(EcmErrorType.AddressMismatch);
                    return false;
                }
                if (reader.ReadByte() != expectedCommand[0] || reader.ReadByte() != expectedCommand[1])
                {
                    error = new EcmError(EcmErrorType.CommandMismatch);
                    return false;
                }
                // Leaves three bytes outside the payload: the two checksum bytes compared next and
                // one trailing byte that is not examined.
                var dataLength = reader.BaseStream.Length - reader.BaseStream.Position - 3;
                // The checksum covers only the address, the command and the payload, in the same
                // way requests are built.
                var checksum = EcmDriveRequestFactory.CalculateCheckSum(expectedCommand, reader.ReadBytes((int)dataLength));
                if (reader.ReadByte() != checksum[0] || reader.ReadByte() != checksum[1])
                {
                    error = new EcmError(EcmErrorType.CheckSumMismatch);
                    return false;
                }
            }

            return true;
        }

        private static string GetSoftwareVersion(string version)
        {
            // Puts a point before the last two digits, so 310 becomes "3.10". A string shorter
            // than two characters throws ArgumentOutOfRangeException.
            return version.Insert(version.Length - 2, ".");
        }
    }
}
