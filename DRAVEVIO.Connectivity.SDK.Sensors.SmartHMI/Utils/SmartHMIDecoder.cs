/*
 * Turns raw advertisement bytes into SMART HMI models and keeps no state between calls. Each
 * method wraps the array in a little-endian BinaryReaderExt and reads fields in a fixed order. The
 * configuration comes from the first five bytes, and the measurements come from a 27-byte window
 * at the end of the array.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Utils
{
    /// <summary>
    /// A class for decoding the bluetooth advertising packets of the SMART HMI
    /// </summary>
    internal static class SmartHMIDecoder
    {
        /// <summary>
        /// Decodes SMART HMI measurement.
        /// </summary>
        public static SmartHMIMeasurementsResponse DecodeMeasurement(byte[] data)
        {
            SmartHMIMeasurementsResponse response = new SmartHMIMeasurementsResponse();
            using (BinaryReaderExt reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                // The window starts 27 bytes before the end. A 31-byte record skips 4 bytes, puts
                // PV at offsets 4–7 and NAMUR at offset 28, and leaves bytes 29–30 unread.
                int startIndex = 27;
                int remainderLenght = data.Length - startIndex;
                reader.ReadBytes(remainderLenght);
                response.PV = reader.ReadSingle();
                // Each unit is one byte, so only enum codes 0–255 can result; for example, 253
                // gives None.
                response.PVUnit = (SmartHMIMeasurementUnit)reader.ReadByte();
                response.SV = reader.ReadSingle();
                response.SVUnit = (SmartHMIMeasurementUnit)reader.ReadByte();
                response.TV = reader.ReadSingle();
                response.TVUnit = (SmartHMIMeasurementUnit)reader.ReadByte();
                response.QV = reader.ReadSingle();
                response.QVUnit = (SmartHMIMeasurementUnit)reader.ReadByte();
                response.ActiveDiagnostics = reader.ReadBytes(4);
                response.NAMURDiagnostic = reader.ReadByte();
                // The timestamp is the time the decoding ran, not a value taken from the packet.
                response.Timestamp = DateTime.UtcNow;
            }

            return response;
        }

        /// <summary>
        /// Decodes SMART HMI configuration.
        /// </summary>
        public static SmartHMIConfiguration DecodeConfiguration(byte[] data)
        {
            SmartHMIConfiguration response = new SmartHMIConfiguration();
            using (BinaryReaderExt reader = new BinaryReaderExt(data, EndianRule.LittleEndian))
            {
                // Byte layout: 0–1 skipped, 2 header, 3 protocol and measurement type packed
                // together, 4 device model ID.
                reader.ReadBytes(2);
                byte header = reader.ReadByte();
                byte measurementDataBits = reader.ReadByte();
                byte deviceId = reader.ReadByte();
                response.DeviceModelType = (SmartHMIDeviceModelType)deviceId;
                // The protocol and the measurement type both come from the packed byte, through
                // GetBitsValue(0, 4) and GetBitsValue(4, 4).
                response.MeasurementProtocol = (SmartHMIMeasurementProtocol)measurementDataBits.GetBitsValue(0, 4);
                response.MeasurementType = (SmartHMIMeasurementType)measurementDataBits.GetBitsValue(4, 4);
            }

            return response;
        }
    }

}
