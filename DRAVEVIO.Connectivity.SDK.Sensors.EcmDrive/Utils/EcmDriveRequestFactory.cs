/*
 * Builds request frames for the drive. Each frame is the start marker, the address, a command
 * code, ASCII hex payload fields, a two-character checksum and the stop marker. CalculateCheckSum
 * sums the address, command and payload bytes, leaving out the start and stop markers.
 * EcmDriveDecoder.ValidateResponse reuses it to check replies.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils
{
    internal class EcmDriveRequestFactory
    {
        /// <summary>
        /// The timestamp is sent as eight hex characters, and the same command code is used in the
        /// checksum.
        /// </summary>
        internal static byte[] BuildSearchDataRecordsRequest(uint timestamp)
        {
            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writer.Write(CommandsConstants.Start);
                writer.Write(CommandsConstants.Address);
                writer.Write(CommandsConstants.ReadMeasurementsNumberCommand);
                // Eight hex digits hold any uint, so this width never overflows.
                var timeStampAsciiBytes = timestamp.ToAsciiBytes(8);
                writer.Write(timeStampAsciiBytes);
                var checksum = CalculateCheckSum(CommandsConstants.ReadMeasurementsNumberCommand, timeStampAsciiBytes);
                writer.Write(checksum);
                writer.Write(CommandsConstants.Stop);
                return writer.ToArray();
            }
        }

        internal static byte[] BuildRetrieveDataRecordsRequest(int recordNumber, int sequence)
        {
            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writer.Write(CommandsConstants.Start);
                writer.Write(CommandsConstants.Address);
                writer.Write(CommandsConstants.ReadMeasurementsCommand);
                // Four hex digits cap the record number at 65535, and two digits cap the sequence
                // at 255. Larger values throw ArgumentException.
                var recordNumberAsciiBytes = recordNumber.ToAsciiBytes(4);
                writer.Write(recordNumberAsciiBytes);
                var sequenceAsciiBytes = sequence.ToAsciiBytes(2);
                writer.Write(sequenceAsciiBytes);
                // The checksum payload is the same bytes just written, joined in the same order.
                var noLengthData = ByteUtils.ByteArrayAppend(recordNumberAsciiBytes, sequenceAsciiBytes);
                var checksum = CalculateCheckSum(CommandsConstants.ReadMeasurementsCommand, noLengthData);
                writer.Write(checksum);
                writer.Write(CommandsConstants.Stop);
                return writer.ToArray();
            }
        }

        internal static byte[] BuildRtcWriteRequest(TimeWriteRequest request)
        {
            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writer.Write(CommandsConstants.Start);
                writer.Write(CommandsConstants.Address);
                writer.Write(CommandsConstants.RtcOperationCommand);
                writer.Write(CommandsConstants.WriteRtcSubCommand);
                var timespanAsciiBytes = request.Timestamp.ToAsciiBytes(8);
                writer.Write(timespanAsciiBytes);
                var measurementPeriodLengthAsciiBytes = request.MeasurementPeriod.ToAsciiBytes(4);
                writer.Write(measurementPeriodLengthAsciiBytes);
                // Both the command and the subcommand bytes count towards the checksum, so they
                // are joined and passed as the command.
                var command = ByteUtils.ByteArrayAppend(
                   CommandsConstants.RtcOperationCommand,
                   CommandsConstants.WriteRtcSubCommand);
                var noLengthData = ByteUtils.ByteArrayAppend(
                    timespanAsciiBytes,
                    measurementPeriodLengthAsciiBytes);
                var checksum = CalculateCheckSum(command, noLengthData);
                writer.Write(checksum);
                writer.Write(CommandsConstants.Stop);
                return writer.ToArray();
            }
        }

        internal static byte[] BuildReadNameplateRequest(int index)
        {
            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writer.Write(CommandsConstants.Start);
                writer.Write(CommandsConstants.Address);
                writer.Write(CommandsConstants.ReadNameplateCommand);
                // Two hex digits allow indexes from 0 to 255.
                var indexAsciiBytes = index.ToAsciiBytes(2);
                writer.Write(indexAsciiBytes);
                var checksum = CalculateCheckSum(CommandsConstants.ReadNameplateCommand, indexAsciiBytes);
                writer.Write(checksum);
                writer.Write(CommandsConstants.Stop);
                return writer.ToArray();
            }
        }

        /// <summary>
        /// Returns the bitwise complement of the low byte of the sum, as two uppercase ASCII hex
        /// characters.
        /// </summary>
        internal static byte[] CalculateCheckSum(byte[] command, byte[] data)
        {
            var address = CommandsConstants.Address;
            var sum = 0;
            foreach (var value in address)
            {
                sum += value;
            }
            foreach (var value in command)
            {
                sum += value;
            }
            foreach (var value in data)
            {
                sum += value;
            }

            // For example, bytes summing to 4660 give 4660 % 256 = 52, then 255 - 52 = 203, which
            // is returned as "CB". The result is always 0 to 255, so two hex digits always fit.
            sum %= 256;
            sum = 255 - sum;

            return sum.ToAsciiBytes(2);
        }
    }
}
