/*
 * Builds outgoing request byte arrays for the device. Each request starts with the same
 * 18-character header: the fixed 10-character prefix, the command's 2-character value and a
 * 6-character hex body length. The body that follows depends on the request type. Read and write
 * variable requests share BuildVariableRequest, and a read simply has no value. The field widths
 * match the offsets SALTDecoder uses to parse responses.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils
{
    internal class SALTRequestFactory
    {
        internal static byte[] BuildReadVariableRequest(SALTHeaderCommand command, SALTReadVariableRequest request)
        {
            return BuildVariableRequest(command, request.VariableType);
        }

        internal static byte[] BuildWriteVariableRequest(SALTHeaderCommand command, SALTWriteVariableRequest request)
        {
            return BuildVariableRequest(command, request.VariableType, request.VariableLength, request.VariableValue);
        }

        private static byte[] BuildVariableRequest(SALTHeaderCommand command, 
            SALTVariableType variableType, 
            byte variableLength = 0, 
            string variableValue = null)
        {
            // The length byte covers the type byte plus the value bytes, and the header length
            // adds one more for the length byte itself. Example: a 4-byte value gives
            // completeLength 5 and bodyLength 6, so the header ends "000006". A variableLength of
            // 255 wraps to 0 in the byte cast.
            byte completeLength = (byte)(variableLength + 1);
            var bodyLength = completeLength + 1;

            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writer.Write(BuildHeader(command, bodyLength));
                writer.Write(SALTEncoder.EncodeByte(completeLength), 2);
                writer.Write(variableType.GetValue(), 2);

                // Read requests pass no value, so only the length and type follow the header.
                if (variableValue != null)
                    writer.Write(variableValue, variableValue.Length);

                return writer.ToArray();
            }
        }

        internal static byte[] BuildPinRequest(SALTPinStatus status, string pin)
        {
            // Fixed at one status byte plus four PIN bytes, matching the 2 + 8 characters
            // SALTDecoder reads. It stays 5 whatever the length of the encoded PIN.
            const int bodyLength = 5;
            string pinStatusStr = SALTEncoder.EncodeByte((byte)status);
            string pinStr = SALTEncoder.EncodePin(pin);

            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writer.Write(BuildHeader(SALTHeaderCommand.PIN, bodyLength));
                writer.Write(pinStatusStr, pinStatusStr.Length);
                writer.Write(pinStr, pinStr.Length);

                return writer.ToArray();
            }
        }

        /// <summary>
        /// Produces the same layout as BuildHeader with a body length of 0, and adds no body.
        /// </summary>
        internal static byte[] BuildEmptyRequest(SALTHeaderCommand command)
        {
            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writer.Write("Helloperma", 10);
                writer.Write(command.GetValue(), 2);
                writer.Write(SALTEncoder.EncodeCompleteLength(0), 6);
                return writer.ToArray();
            }
        }

        private static byte[] BuildHeader(SALTHeaderCommand command, int completeLength)
        {
            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writer.Write("Helloperma", 10);
                writer.Write(command.GetValue(), 2);
                writer.Write(SALTEncoder.EncodeCompleteLength(completeLength), 6);
                return writer.ToArray();
            }
        }
    }
}
