/*
 * Rebuilds fixed-size trend records from packets of up to 16 bytes, storing each record under its
 * sequence number. The write offset inside a record and the start of a new record are derived from
 * CollectCount modulo the packets per trend.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Collectors
{
    internal abstract class TrendDataCollectorBase : Collector<byte[][]>
    {
        private readonly Int32 _trendSize;
        private readonly Int32 _packetCount;
        private Int32 _lastSequenceLength;
        private Int32 _currentSequence;

        internal TrendDataCollectorBase(Int32 trendSize, Int32 trendCount) : base(trendSize * trendCount)
        {
            Data = new byte[trendCount][];
            _trendSize = trendSize;
            // Packets per trend round up, for example a 40-byte trend needs 3 packets (40 / 16 =
            // 2.5).
            _packetCount = (Int32)Math.Ceiling(_trendSize / 16.0);
            _lastSequenceLength = 0;
        }

        internal void Collect(byte[] rxData, Int32 currentSequence)
        {
            Collect(rxData);
            _currentSequence = currentSequence;
            // A record buffer is created on the first packet for that sequence number.
            if (Data[currentSequence] == null)
            {
                Data[currentSequence] = new byte[_trendSize];
            }
            Array.Copy(rxData, 0, Data[currentSequence], _lastSequenceLength, rxData.Length);
            RxCount += rxData.Length;
            // With 16-byte packets and 3 packets per trend, CollectCount values 1, 2 and 3 give
            // offsets 16, 32 and 0, so the next record starts at its beginning.
            _lastSequenceLength = rxData.Length * (CollectCount % _packetCount);
        }

        internal Boolean IsSequenceStart()
        {
            // True once a whole number of trends' worth of packets has arrived, but never before
            // the first one.
            return CollectCount > 0 && CollectCount % _packetCount == 0;
        }

        internal byte[] GetLastTrend()
        {
            return Data[_currentSequence];
        }

        internal Int32 GetNextSequenceNumber()
        {
            // Integer division; for example, 7 packets at 3 per trend give 2.
            return CollectCount / _packetCount;
        }
    }
}
