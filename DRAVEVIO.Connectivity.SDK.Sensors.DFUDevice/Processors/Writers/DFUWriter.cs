/*
 * Splits a byte array into packets for sequential sending and tracks the bytes handed out so far
 * in TxByteCount. Callers take packets with GetNextTxBytes until IsComplete is true.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Writers
{
    internal class DFUWriter
    {
        internal byte[] Data { get; }
        internal int TxByteCount { get; private set; }

        private const int MetaDataSize = 3;
        private const int MetaDataSizeIos = 5;

        private readonly int _packetSize;

        public DFUWriter(byte[] data, int maximumPayloadSize)
        {
            if (data == null || !data.Any())
                throw new ArgumentException("data");

            // The packet size is the maximum payload minus 5 bytes on iOS and 3 elsewhere. For
            // example, a 20-byte payload gives 17-byte packets, or 15 on iOS.
            var metaSize = ConnectivityCoreSdk.PlatformServices.Platform == PlatformType.iOS ? MetaDataSizeIos : MetaDataSize;

            _packetSize = maximumPayloadSize - metaSize; // the payload contains extra bytes for metadata
            Data = data;
            TxByteCount = 0;
        }

        internal int GetNextTxByteCount()
        {
            // With 10 bytes and 4-byte packets, the sizes are 4, 4, then 2, since 8 + 4 is not
            // below 10. After completion the count is 0, so GetNextTxBytes returns an empty array.
            if ((TxByteCount + _packetSize) < Data.Length)
            {
                return _packetSize;
            }

            return Data.Length - TxByteCount;
        }

        internal byte[] GetNextTxBytes()
        {
            var packetSize = GetNextTxByteCount();

            var result = Data.Skip(TxByteCount).Take(packetSize).ToArray();

            TxByteCount += packetSize;

            return result;
        }

        internal bool IsComplete()
        {
            return TxByteCount >= Data.Length;
        }
    }
}
