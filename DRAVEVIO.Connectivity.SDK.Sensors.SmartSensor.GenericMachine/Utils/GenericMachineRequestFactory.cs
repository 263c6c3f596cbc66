/*
 * Builds the command packets written to the sensor. Each packet starts with a command byte: 0x21
 * starts processing, 0x22 requests a frame, 0x84 starts a self test and 0x24 stops. The remaining
 * bytes pack ids and types into bit fields.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Utils
{
    internal class GenericMachineRequestFactory
    {
        /// <summary>
        /// The second byte holds id from bit 3 with 0x2 in the low bits. For example, id 1 gives
        /// 0x0A. The byte cast drops any id bits shifted past bit 7.
        /// </summary>
        internal static byte[] BuildStartProcessed(byte id, int value)
        {
            using (var builder = new BinaryWriterExt(EndianRule.SmallEndianFormat))
            {
                byte start = 0x21;
                builder.Write(start);
                builder.Write((byte)((id << 3) | 0x2));
                builder.Write(value);
                return builder.ToArray();
            }
        }

        internal static byte[] BuildRequestFrame(byte frameType, byte id)
        {
            return BuildRequestFrame(frameType, id, 0x00, 0x00, 0x00);
        }

        internal static byte[] BuildRequestFrame(byte frameType, byte id, byte numberOfBytes, byte sequenceNumber, byte sequenceNumberExt)
        {
            using (var builder = new BinaryWriterExt(EndianRule.SmallEndianFormat))
            {
                // Puts sequenceNumberExt in the low bits, id from bit 5 and frameType from bit 10.
                // The two halves are then written as separate bytes, low byte first. For example,
                // frameType 2 with id 1 gives 0x0820, sent as 0x20 then 0x08.
                var value = (short)(sequenceNumberExt | (id << 5) | (frameType << 10));
                byte word1 = (byte)(value & 0x00ff);
                byte word0 = (byte)((value & 0xff00) >> 8);

                byte start = 0x22;

                builder.Write(start);
                builder.Write(sequenceNumber);
                builder.Write(word1);
                builder.Write(word0);
                builder.Write((byte)(0x0));
                builder.Write(numberOfBytes);
                builder.Write((byte)(0x0));

                return builder.ToArray();
            }
        }

        internal static byte[] BuildStartSelfTest(byte selfTestType)
        {
            using (var packet = new BinaryWriterExt(EndianRule.SmallEndianFormat))
            {
                byte disableSendSaved = 0x84;
                packet.Write(disableSendSaved);

                // The byte shift keeps only the low 3 bits of the type. For example, type 3
                // becomes 0x60, while type 8 becomes 0.
                selfTestType <<= 5;
                packet.Write(selfTestType);
                return packet.ToArray();
            }
        }

        /// <summary>
        /// A single byte, which ReadCumulativeProcessor sends after the reply has arrived.
        /// </summary>
        internal static byte[] BuildStop()
        {
            return new byte[] { 0x24 };
        }
    }
}
