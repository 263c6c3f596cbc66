using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class AppLogRequestBase
    {
        /// <summary>
        /// Enums left unset are Undefined (0).
        /// </summary>
        public LogType LogType { get; set; }
        public LogLevelType LogLevel { get; set; }
        public bool AttachLogFile { get; set; }
        public string FeedbackMessage { get; set; }
        public string Error { get; set; }
    }

    public class AppLogRequest : AppLogRequestBase
    {
        public string OsVersion { get; set; }
        public string AppVersion { get; set; }
        public string DeviceUID { get; set; }
        public string AppBuildType { get; set; }
        public AppLogFileContent LogFile { get; set; }
    }

    public class AppLogFileContent
    {
        public bool IsCompressed { get; set; }
        public string LogFileContent { get; set; }
    }
}
