namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <inheritdoc cref="RawDataADCRequest" />
    public class CoMoRawDataADCRequest:CoMoRawDataRequestBase
    {
        /// <inheritdoc cref="RawDataADCRequest.SNR" />
        public byte? SNR { get; set; }

        /// <inheritdoc cref="RawDataADCRequest.Boost" />
        public byte? Boost { get; set; }

        /// <inheritdoc cref="RawDataADCRequest.Dither" />
        public byte? Dither { get; set; }

        /// <inheritdoc cref="RawDataADCRequest.Gain" />
        public byte? Gain { get; set; }

        /// <inheritdoc cref="RawDataADCRequest.PreDiv" />
        public byte? PreDiv { get; set; }

        /// <inheritdoc cref="RawDataADCRequest.Channels" />
        public byte? Channels { get; set; }
    }
}
