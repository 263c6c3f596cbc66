/*
 * Appends self-test reply chunks into one flat byte array of the expected size, each at the
 * current fill position.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Collectors
{
    internal class SelfTestCollector : Collector<byte[]>
    {
        internal SelfTestCollector(int expectedCount) : base(expectedCount)
        {
            Data = new byte[expectedCount];
        }

        internal void Collect(byte[] rxData, int length)
        {
            Collect(rxData);
            // The length argument limits how much of rxData is copied, so padding past it is
            // ignored.
            Array.Copy(rxData, 0, Data, RxCount, length);

            //Important: for array we should increment it manually
            RxCount += length;
        }
    }
}
