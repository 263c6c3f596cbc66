namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <inheritdoc cref="RawDataAccRequest" />
    public class CoMoRawDataAccRequest:CoMoRawDataRequestBase
    {
        /// <inheritdoc cref="RawDataAccRequest.Frequency" />
        public float? Frequency { get; set; }

        /// <inheritdoc cref="RawDataAccRequest.Range" />
        public float? Range { get; set; }
    }
}
