/*
 * Gathers damage report bytes into one flat array sized for a known number of reports. Each call
 * appends a chunk of the given length at the current fill position.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Collectors
{
    internal class DamageReportCollector : Collector<byte[]>
    {
        public int DamageCount
        {
            get;
        }

        private const int DamageReportSetSize = 10;

        /// <summary>
        /// Each report takes 10 bytes, so 3 reports give a 30-byte buffer and an expected count of
        /// 30.
        /// </summary>
        internal DamageReportCollector(int damageReportCount) : base(damageReportCount * DamageReportSetSize)
        {
            DamageCount = damageReportCount;
            Data = new byte[damageReportCount * DamageReportSetSize];
        }

        internal void Collect(byte[] rxData, byte length)
        {
            Collect(rxData);
            // The chunk lands at RxCount before RxCount is advanced, so successive chunks sit end
            // to end.
            Array.Copy(rxData, 0, Data, RxCount, length);

            //Important: for array we should increment it manually
            RxCount += length;
        }
    }
}
