namespace DRAVEVIO.DataTransferObjects.AppLog
{
    /// <summary>
    /// Property names serialize as written, in lower camel case. Renaming one changes the JSON
    /// shape.
    /// </summary>
    public class AppLogRequestDTO : BaseDTO
    {
        public string logType { get; set; }
        public string logLevel { get; set; }
        public string feedbackMessage { get; set; }
        public string error { get; set; }
        public AppLogFileContentDTO logFile { get; set; }
        public string osVersion { get; set; }
        public string appVersion { get; set; }
        public string deviceUID { get; set; }
        public string appBuildType { get; set; }
    }

    /// <summary>
    /// Whether logFileContent holds compressed content is carried only by isCompressed.
    /// </summary>
    public class AppLogFileContentDTO : BaseDTO
    {
        public bool isCompressed { get; set; }
        public string logFileContent { get; set; }
    }
}
