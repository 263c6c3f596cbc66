using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers
{
    /// <summary>
    /// Splits a payload into packets that fit the negotiated maximum payload, tracking bytes sent,
    /// end of transmission (EOT) and sequence number.
    /// </summary>
    internal class CoMoWriter
    {
        private readonly int _packetSize;
        private int _sequenceNumber;

        public CoMoWriter(byte[] data, int maximumPayloadSize)
        {
            // each packet carries the ATT meta data and the 2 byte CoMo header
            _packetSize = maximumPayloadSize - SensorParameters.MetaSize - SensorParameters.HeaderSize;
            Data = data;
            TxByteCount = 0;
        }

        internal byte[] Data { get; }

        internal int TxByteCount { get; private set; }

        internal int GetNextTxByteCount()
        {
            // With a packet size of 16 and 40 bytes, this yields 16, 16 and then 8. Empty data
            // yields 0 and IsComplete is true immediately.
            if (TxByteCount + _packetSize < Data.Length)
            {
                return _packetSize;
            }

            return Data.Length - TxByteCount;
        }

        internal ushort GetEot()
        {
            // EOT is flagged on the packet that reaches the end of the data, including a
            // single-packet payload.
            return TxByteCount + GetNextTxByteCount() >= Data.Length ? HeaderParameters.Eot : HeaderParameters.NotEot;
        }

        internal ushort GetSequenceNumber()
        {
            return (ushort)_sequenceNumber;
        }

        internal void AddTxByteCount(int count)
        {
            TxByteCount += count;
            // Call once per sent packet, so that the sequence number and byte count advance
            // together.
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
        }

        internal bool IsComplete()
        {
            return TxByteCount >= Data.Length;
        }
    }
}
