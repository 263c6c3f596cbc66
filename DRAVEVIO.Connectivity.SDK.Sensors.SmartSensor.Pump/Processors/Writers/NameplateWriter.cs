/*
 * Tracks progress while a nameplate is sent in 16-byte chunks. It holds the encoded bytes, the
 * number of bytes already sent and the firmware-specific total, and works out the next chunk
 * length and sequence number from them.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors.Writers
{
    internal class NameplateWriter
    {
        private int _nameplateSize;

        public NameplateWriter(byte[] data, string firmwareVersion)
        {
            _nameplateSize = SensorParameters.GetNameplateSize(firmwareVersion);
            Data = data;
            TxByteCount = 0;
        }

        internal int GetNextTxByteCount()
        {
            // Example: with a size of 96 and 80 bytes sent, t is 96, which is not less than 96, so
            // the remainder branch returns 16.
            int t = TxByteCount + 16;
            if (t < _nameplateSize)
            {
                return 16;
            }

            return (byte)(_nameplateSize - TxByteCount);
        }

        /// <summary>
        /// The chunk index: after 32 bytes have been sent this returns 2.
        /// </summary>
        internal short GetSequenceNumber()
        {
            return (short)(TxByteCount / 16);
        }

        internal void AddTxByteCount(int count)
        {
            TxByteCount += count;
        }

        internal bool IsComplete()
        {
            return (TxByteCount >= _nameplateSize);
        }

        internal byte[] Data { get; }

        internal int TxByteCount
        {
            get;
            private set;
        }
    }
}
