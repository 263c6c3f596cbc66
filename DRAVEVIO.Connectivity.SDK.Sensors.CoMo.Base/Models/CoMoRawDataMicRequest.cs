using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <inheritdoc cref="RawDataMicRequest" />
    public class CoMoRawDataMicRequest:CoMoRawDataRequestBase
    {
        /// <inheritdoc cref="RawDataMicRequest.OverSamplingInterval" />
        public byte? OverSamplingInterval { get; set; }

        /// <inheritdoc cref="RawDataMicRequest.DecimationRate" />
        public byte? DecimationRate { get; set; }

        /// <inheritdoc cref="RawDataMicRequest.CicStages" />
        public byte? CicStages { get; set; }

        /// <inheritdoc cref="RawDataMicRequest.FilterOrder" />
        public byte? FilterOrder { get; set; }

        /// <inheritdoc cref="RawDataMicRequest.CutoffFrequency" />
        public float? CutoffFrequency { get; set; }

        /// <inheritdoc cref="RawDataMicRequest.PdmClk" />
        public CoMoPdmClk? PdmClk { get; set; }
    }
}
