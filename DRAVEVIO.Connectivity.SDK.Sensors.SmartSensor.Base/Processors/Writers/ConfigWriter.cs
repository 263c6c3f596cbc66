/*
 * Splits a configuration byte array into chunks of at most 16 bytes. It tracks the bytes sent so
 * far and a sequence number that starts at -1, so the first chunk is numbered 0. Callers call
 * StreamNext until IsComplete is true.
 */
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Writers
{
    internal class ConfigWriter
    {
        private readonly byte[] _data;
        private readonly int _tagConfigSize;
        private int _txTotal = 0;
        private short _sequenceNo = -1;

        internal ConfigWriter(byte[] data)
        {
            _data = data;
            _tagConfigSize = data.Length;
        }

        internal bool IsComplete()
        {
            return _txTotal >= _tagConfigSize;
        }

        internal byte[] StreamNext()
        {
            var tempBuffer = _data.Skip(_txTotal).Take(GetNextStreamCount()).ToArray();
            _txTotal += tempBuffer.Count();
            _sequenceNo++;
            return tempBuffer;
        }

        /// <summary>
        /// Example: 40 bytes give chunks of 16, 16 and then 40 - 32 = 8. When exactly 16 bytes
        /// remain, the final branch returns 16, so the byte cast always fits.
        /// </summary>
        private int GetNextStreamCount()
        {
            if (_txTotal + 16 < _tagConfigSize)
            {
                return 16;
            }

            return (byte)(_tagConfigSize - _txTotal);
        }

        internal int Position { get { return _txTotal; } }

        internal short SequenceNumber { get { return _sequenceNo; } }
    }
}
