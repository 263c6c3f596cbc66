/*
 * Splits incoming raw-sampling frames into one byte array per sample, stopping once the expected
 * sample count is reached. The RawSampling settings give how many samples each frame holds and how
 * many bytes each sample has.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Collectors
{
    internal class RawDataCollector : Collector<byte[][]>
    {
        private readonly RawSampling _rawSampling;

        internal RawDataCollector(int rxSampleSize, RawSampling rawSampling) : base(rxSampleSize)
        {
            Data = new byte[rxSampleSize][];
            _rawSampling = rawSampling;
        }
        internal void Collect(byte[] rxData)
        {
            base.Collect(rxData);
            // With 4 samples per frame of 2 bytes each, a frame's bytes 0–1, 2–3, 4–5 and 6–7
            // become four samples. Extra samples in the last frame beyond ExpectedCount are
            // dropped.
            for (var i = 0; i < _rawSampling.SamplesPerFrame && RxCount < ExpectedCount; i++)
            {
                Data[RxCount] = new byte[_rawSampling.BytesPerSample];
                var start = i * _rawSampling.BytesPerSample;
                Array.Copy(rxData, start, Data[RxCount], 0, _rawSampling.BytesPerSample);
                RxCount++;
            }


        }
    }
}
