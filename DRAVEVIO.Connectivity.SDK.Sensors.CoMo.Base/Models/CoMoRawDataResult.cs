namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Header describes the payload; both stay null until assigned.
    /// </summary>
    public class CoMoRawDataResult
    {
        /// <summary>
        /// Gets or sets a data header.
        /// </summary>
        public CoMoRawDataBufferHeader Header { get; set; }

        /// <summary>
        /// Gets or sets the raw data.
        /// </summary>
        public byte[] Bytes { get; set; }
    }
}
