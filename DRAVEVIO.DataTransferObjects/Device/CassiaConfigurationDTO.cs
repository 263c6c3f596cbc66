namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// The timeouts are plain ints with no unit or range enforced here; zero is allowed.
    /// </summary>
    public class CassiaConfigurationDTO : BaseDTO
    {
        /// <summary>
        /// timeout of http protocol
        /// </summary>
        public int httpTimeout { get; set; }

        /// <summary>
        /// timeout of connection
        /// </summary>
        public int connectTimeout { get; set; }

        /// <summary>
        /// ip adress of gateway
        /// </summary>
        public string hostAddress { get; set; }
    }
}
