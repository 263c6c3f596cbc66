/*
 * Gathers received byte chunks into one array sized to the expected total.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal class ByteArrayCollector : Collector<byte[]>
    {
        internal ByteArrayCollector(int expectedCount) : base(expectedCount)
        {
            Data = new byte[expectedCount];
        }

        internal void Collect(byte[] rxData)
        {
            base.Collect(rxData);

            // Bytes beyond the expected total are dropped: with 10 expected, chunks of 8 then 5
            // copy 8 then 2.
            var len = Math.Min(ExpectedCount - RxCount, rxData.Length);
            Array.Copy(rxData, 0, Data, RxCount, len);
            RxCount += len;
        }
    }
}
