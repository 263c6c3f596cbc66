namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <inheritdoc cref="RawDataMagRequest" />
    public class CoMoRawDataMagRequest:CoMoRawDataRequestBase
    {
        /// <inheritdoc cref="RawDataMagRequest.Frequency" />
        public float? Frequency { get; set; }

        /// <inheritdoc cref="RawDataMagRequest.Range" />
        public float? Range { get; set; }
    }
}
