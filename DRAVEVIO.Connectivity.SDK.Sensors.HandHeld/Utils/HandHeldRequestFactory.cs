using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils
{
    /// <summary>
    /// Helper class that build the requests before sending to the device
    /// </summary>
    internal class HandHeldRequestFactory
    {
        /// <summary>
        /// Building a write variable request
        /// </summary>
        /// <param name="module">Module name</param>
        /// <param name="varNo">Variable number</param>
        /// <param name="value">Value to be written （variable length）</param>
        /// <returns>Request bytes</returns>
        internal static byte[] BuildWriteVariableRequest(string module, string varNo, byte[] value)
        {
            // The value is written after the text, so the carriage return is appended separately
            // once the value is in place.
            var command = ":SV03" + varNo + module;
            using (var writer = new BinaryWriterExt())
            {
                writer.Write(command, command.Length);
                writer.Write(value);
                // The terminator always comes last, after any bytes of the value.
                writer.Write('\r');
                return writer.ToArray();
            }
        }

        /// <summary>
        /// Building a read variable request
        /// </summary>
        /// <param name="module">Module name</param>
        /// <param name="varNo">Variable number</param>
        /// <returns>Request bytes</returns>
        internal static byte[] BuildReadVariableRequest(string module, string varNo)
        {
            var command = ":GV02" + varNo + module + "\r";
            using (var writer = new BinaryWriterExt())
            {
                writer.Write(command, command.Length);
                return writer.ToArray();
            }
        }

        /// <summary>
        /// Building a write RTC request
        /// </summary>
        /// <param name="rtc">As (yyyy - MM - dd HH: mm: ss) length of 14 bytes</param>
        /// <returns>Request bytes</returns>
        internal static byte[] BuildWriteRTCRequest(byte[] rtc)
        {
            // The rtc bytes go in unchecked, so their length is entirely the caller's concern.
            var command = ":SC01";
            using (var writer = new BinaryWriterExt())
            {
                writer.Write(command, command.Length);
                writer.Write(rtc);
                writer.Write('\r');
                return writer.ToArray();
            }
        }

        /// <summary>
        /// Creates a request for last measurement data 
        /// </summary>
        internal static byte[] BuildGetLastMeasurementRequest(HandHeldRawDataType type, int pageAddress)
        {
            // Swap Endian rule to BigEndian
            byte[] pageAddressBytes = BitConverter.GetBytes(pageAddress.ChangeEndianRule(EndianRule.BigEndian));

            // Skip first byte as the page address length is always 3 bytes.
            string pageAddressPart = pageAddressBytes.Skip(1).ToArray().ByteArrayToString();
            // The "X" format gives the enum's value in hex, with the width set by its underlying
            // type, for example two digits for a byte-backed enum.
            string command = ":GL02" + type.ToString("X") + pageAddressPart + "\r";
            using (var writer = new BinaryWriterExt())
            {
                writer.Write(command, command.Length);
                return writer.ToArray();
            }
        }

        /// <summary>
        /// The caller supplies the whole command text; only the carriage return is added.
        /// </summary>
        internal static byte[] BuildNoParameterCommand(string action)
        {
            string command = action + "\r";
            using (var writer = new BinaryWriterExt())
            {
                writer.Write(command, command.Length);
                return writer.ToArray();
            }
        }

        /// <summary>
        /// The parts are joined with no separator, so only their widths show where one ends.
        /// </summary>
        internal static byte[] BuildNoModuleCommand(string action, string noOfParam, string value)
        {
            string command = action + noOfParam + value + "\r";
            using (var writer = new BinaryWriterExt())
            {
                writer.Write(command, command.Length);
                return writer.ToArray();
            }
        }
    }
}
