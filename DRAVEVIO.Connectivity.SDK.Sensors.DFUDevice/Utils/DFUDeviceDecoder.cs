/*
 * Parses control-point response payloads into models by reading consecutive 32-bit unsigned
 * integers using the SDK's default endian rule.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Utils
{
    internal static class DFUDeviceDecoder
    {
        internal static DFUSelectResponse DecodeSelectResult(byte[] data)
        {
            var result = new DFUSelectResponse();
            using (var reader = new BinaryReaderExt(data, EndianRule.DefaultEndianRule))
            {
                // A select response holds three values in order, max size, offset and CRC, for 12
                // bytes in total.
                result.MaxSize = reader.ReadUInt32();
                result.Offset = reader.ReadUInt32();
                result.Crc = reader.ReadUInt32();
            }

            return result;
        }

        internal static DFUCrcResponse DecodeCrcResult(byte[] data)
        {
            var result = new DFUCrcResponse();
            using (var reader = new BinaryReaderExt(data, EndianRule.DefaultEndianRule))
            {
                // A CRC response holds the offset and then the CRC, 8 bytes in all.
                // ReadCRCProcessor compares these against the request.
                result.Offset = reader.ReadUInt32();
                result.Crc = reader.ReadUInt32();
            }
            return result;
        }
    }
}
