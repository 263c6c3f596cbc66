namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <inheritdoc cref="RawDataBufferHeader" />
    public class CoMoRawDataBufferHeader
    {
        /// <inheritdoc cref="RawDataBufferHeader.BufferSize" />
        public uint BufferSize { get; set; }

        /// <inheritdoc cref="RawDataBufferHeader.Timestamp" />
        public uint Timestamp { get; set; }

        /// <inheritdoc cref="RawDataBufferHeader.TimestampMs" />
        public ushort TimestampMs { get; set; }

        /// <inheritdoc cref="RawDataBufferHeader.DataRate" />
        public float DataRate { get; set; }
        
        /// <inheritdoc cref="RawDataBufferHeader.DataType" />
        public byte DataType { get; set; }

        /// <inheritdoc cref="RawDataBufferHeader.DataHealth" />
        public byte DataHealth { get; set; }

        /// <inheritdoc cref="RawDataBufferHeader.PayloadSize" />
        public uint PayloadSize { get; set; }

        /// <inheritdoc cref="RawDataBufferHeader.Resolution" />
        public float Resolution { get; set; }

        /// <inheritdoc cref="RawDataBufferHeader.UnitOfMeasure" />
        public ushort UnitOfMeasure { get; set; }

        /// <inheritdoc cref="RawDataBufferHeader.NoOfSamples" />
        public ushort NoOfSamples { get; set; }

        /// <inheritdoc cref="RawDataBufferHeader.CalibrationConstant" />
        public float CalibrationConstant { get; set; }
    }
}
