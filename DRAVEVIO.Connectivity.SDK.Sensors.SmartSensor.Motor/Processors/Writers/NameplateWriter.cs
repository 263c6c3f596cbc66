/*
 * Tracks how much of a 179-byte nameplate has been sent in 16-byte chunks. It also supplies the
 * next chunk length and sequence number.
 */
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors.Writers
{
    internal class NameplateWriter
    {
        internal byte[] Data { get; }
        internal int TxByteCount { get; private set; }

        public NameplateWriter(byte[] data)
        {
            Data = data;
            TxByteCount = 0;
        }

        internal int GetNextTxByteCount()
        {
            // For example, after 11 chunks TxByteCount is 176, and 176 + 16 = 192 is not below
            // 179. So the last chunk is 179 − 176 = 3 bytes.
            if (TxByteCount + 16 < 179)
            {
                return 16;
            }
            return (byte)(179 - TxByteCount);
        }

        internal short GetSequenceNumber()
        {
            // The sequence number is the index of the chunk about to be sent, so 176 / 16 = 11.
            return (short) (TxByteCount / 16);
        }

        /// <summary>
        /// Callers must add each sent length here, or the count, the sequence number and IsComplete
        /// never advance.
        /// </summary>
        internal void AddTxByteCount(int count)
        {
            TxByteCount += count;
        }

        internal bool IsComplete()
        {
            return TxByteCount >= 179;
        }
    }
}
