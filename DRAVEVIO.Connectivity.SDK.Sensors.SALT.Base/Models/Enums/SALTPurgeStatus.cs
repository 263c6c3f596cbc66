namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
    /// <summary>
    /// Reported through IPurgeListener.OnPurgeStatusChanged; Idle is 0, so a zeroed byte reads as
    /// nothing running.
    /// </summary>
    public enum SALTPurgeStatus : byte
    {
        /// <summary>
        /// Nothing running.
        /// </summary>
        Idle = 0x00,
        /// <summary>
        /// Purge value 1.
        /// </summary>
        Purge1 = 0x01,
        /// <summary>
        /// Purge value 2.
        /// </summary>
        Purge2 = 0x02,
        /// <summary>
        /// Purge value 3.
        /// </summary>
        Purge3 = 0x03,
        /// <summary>
        /// Finished pruge.
        /// </summary>
        Finished = 0x04,
        /// <summary>
        /// Purge cancelled.
        /// </summary>
        Cancelled = 0x05,
    }
}
