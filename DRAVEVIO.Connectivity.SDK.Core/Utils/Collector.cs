/*
 * Base class for assembling data that arrives in pieces. Subclasses store into Data and advance
 * RxCount, Collect counts the calls, and IsComplete reports once RxCount reaches ExpectedCount.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal abstract class Collector<TDataType>
    {
        protected TDataType Data { get; set; }

        protected int RxCount { get; set; }

        protected int ExpectedCount { get; }

        protected int CollectCount { get; private set; }

        internal Collector(int expectedCount)
        {
            ExpectedCount = expectedCount;
            RxCount = 0;
            CollectCount = 0;
        }

        /// <summary>
        /// A subclass Collect method must call this so that CollectCount stays equal to the number
        /// of chunks received.
        /// </summary>
        protected virtual void Collect(byte[] rxData)
        {
            CollectCount++;
        }

        internal bool IsComplete()
        {
            return RxCount >= ExpectedCount;
        }

        internal TDataType GetData()
        {
            return Data;
        }

        internal int GetRxCount()
        {
            return RxCount;
        }

        internal int GetCollectCount()
        {
            return CollectCount;
        }
    }
}
