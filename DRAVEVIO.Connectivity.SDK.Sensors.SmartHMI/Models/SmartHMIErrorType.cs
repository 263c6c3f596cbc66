namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models
{
    /// <summary>
    /// SMART HMI error types
    /// </summary>
    public enum SmartHMIErrorType
    {
        /// <summary>
        /// The undefined error type
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The no response from the sensor
        /// </summary>
        NoData = 1,

        /// <summary>
        /// The sensor advertises no values
        /// </summary>
        NullOrEmptyValues = NoData
    }
}
