using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// No initializers here: a new instance holds the zero member of each enum and a
    /// fileSizeLimitBytes of 0.
    /// </summary>
    public class LoggingConfigurationDTO : BaseDTO
    {
        /// <summary>
        /// The log level of the logger. Default is "Information"
        /// </summary>
        public LogLevel loglevel { get; set; }

        /// <summary>
        /// flag that indicates whether logging to console is enabled or not. Default is false
        /// </summary>
        public bool isConsoleEnabled { get; set; }

        /// <summary>
        /// Interval to write log files. Default is "Day"
        /// </summary>
        public RollingInterval rollingInterval { get; set; }

        /// <summary>
        /// The size limit of a log file in bytes
        /// </summary>
        public int fileSizeLimitBytes { get; set; }
    }
}
