/// <summary>
/// EcmDrive records progress model.
/// </summary>

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    /// <summary>
    /// Current counts the records retrieved so far out of Total. The setters are internal, so only
    /// this assembly updates them.
    /// </summary>
    public class EcmDriveRecordsProgress
    {
        /// <summary>
        /// Gets the amount of total records which will be retrieved.
        /// </summary>
        public int Total
        {
            get; internal set;
        }

        /// <summary>
        /// Gets the amount of already retrieved records.
        /// </summary>
        public int Current
        {
            get; internal set;
        }
    }
}
