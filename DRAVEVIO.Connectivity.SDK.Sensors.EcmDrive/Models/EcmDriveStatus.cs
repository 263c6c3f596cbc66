namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    /// <summary>
    /// Represents possible sensor statuses.
    /// </summary>
    public enum EcmDriveStatus
    {
        /// <summary>
        /// Represents not started status.
        /// </summary>
        NotStarted,
        
        /// <summary>
        /// Represents running status.
        /// </summary>
        Running,

        /// <summary>
        /// Represents trip condition status.
        /// </summary>
        TripCondition,

        /// <summary>
        /// Represents standby status.
        /// </summary>
        Standby,

        /// <summary>
        /// Represents ready to run status.
        /// </summary>
        ReadyToRun
    }
}
