namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Pairs the raw bytes with the request parameters that produced the reading.
    /// </summary>
    public class CoMoRawData
    {
        /// <summary>
        /// Gets or sets the raw data.
        /// </summary>
        public byte[] Bytes { get; set; }

        /// <summary>
        /// Gets or sets a request parameters of a reading.
        /// </summary>
        public CoMoRawDataRequest RequestParameters { get; set; }
    }
}
