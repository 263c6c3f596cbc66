using System;

namespace DRAVEVIO.DataTransferObjects
{
    /// <summary>
    /// DelayStart and RunningInterval are TimeSpans: with DelayStart of 5 seconds and
    /// RunningInterval of 60 minutes, the first run comes 5 seconds after start and then one every
    /// hour. LastRun and NextRun are nullable and meant to hold UTC times. StartType and Parameters
    /// are plain strings, so their allowed values are not checked here.
    /// </summary>
    public class WorkerConfigurationDTO :BaseDTO
    {
        /// <summary>
        /// Flag to indicate whether the worker should be used.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Denotes how the worker should be started.
        /// Available options are specified in StartTypes Static Class.
        /// </summary>
        public String StartType { get; set; }

        /// <summary>
        /// Flag to indicate whether the worker's logging should be enabled.
        /// </summary>
        public bool EnableLogging { get; set; }

        /// <summary>
        /// Unique global identifier of the worker
        /// </summary>
        public String WorkerID { get; set; }

        /// <summary>
        /// Class name of the worker to be instantiated.
        /// </summary>
        public String WorkerName { get; set; }

        /// <summary>
        /// Parameter to be passed into the worker. 
        /// All available parameters are stored in WorkerParameters Static Class.
        /// Insert each parameters as String and separate each parameter by Punctuations.Parameters_Delimiter
        /// </summary>
        public String Parameters { get; set; }

        /// <summary>
        /// Delay start interval. TimeSpan.FromSeconds(5), for example, will start 
        /// the worker after 5 seconds.
        /// </summary>
        public TimeSpan DelayStart { get; set; }

        /// <summary>
        /// Delay Interval between each worker job task execution. TimeSpan.FromMinutes(60), 
        /// for example, indicates that the worker will run every 1 hour.
        /// </summary>
        public TimeSpan RunningInterval { get; set; }

        /// <summary>
        /// Denotes the last time the worker has ran. To retrieve the current time use DateTime.UtcNow
        /// Value is Nullable.
        /// </summary>
        public DateTime? LastRun { get; set; }

        /// <summary>
        /// Denotes the next time the worker will run. To retrieve the current time use DateTime.UtcNow
        /// Value is Nullable.
        /// </summary>
        public DateTime? NextRun { get; set; }

        /// <summary>
        /// Indicates whether the worker is still running or not.
        /// </summary>
        public bool IsRunning { get; set; }
    }
}
