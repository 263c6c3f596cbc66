/*
 * Builds the raw command byte arrays written to the control point. The first byte is the opcode,
 * and any bytes after it are arguments.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Utils
{
    internal static class DFUDeviceRequestFactory
    {
        internal static byte[] BuildSelectRequest(byte create)
        {
            var data = new byte[2];

            data[0] = 0x06;
            // The create byte is passed through unchanged as the command's only argument.
            data[1] = create;
            return data;
        }

        internal static byte[] BuildExecuteRequest()
        {
            var data = new byte[1];

            data[0] = 0x04;
            return data;
        }

        internal static byte[] BuildSizeRequest(byte index, uint maxSize)
        {
            byte[] data;

            using (var writer = new BinaryWriterExt(EndianRule.DefaultEndianRule))
            {
                writer.Write((byte)0x01);
                writer.Write(index);
                // The size request is the opcode byte, the index byte, then maxSize written with
                // the default endian rule.
                writer.Write(maxSize);
                data = writer.ToArray();
            }

            return data;
        }

        internal static byte[] BuildCRCRequest()
        {
            var data = new byte[1];

            data[0] = 0x03;
            return data;
        }
    }
}
