namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <inheritdoc cref="RawDataRequestBase" />
    public class CoMoRawDataRequestBase
    {
        /// <inheritdoc cref="RawDataRequestBase.SamplingRate" />
        public float? SamplingRate { get; set; }

        /// <inheritdoc cref="RawDataRequestBase.SampleCount" />
        public uint? SampleCount { get; set; }
    }
}
