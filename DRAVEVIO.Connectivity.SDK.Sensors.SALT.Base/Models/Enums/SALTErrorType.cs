namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
    /// <summary>
    /// Values are set explicitly, so reordering members keeps them.
    /// </summary>
    public enum SALTErrorType
    {
        /// <summary>
        /// Error for when the received data doesn't follow a valid format.
        /// </summary>
        InvalidResponse = 0,
        /// <summary>
        /// Error for when the authentication pin is needed to continue the command execution.
        /// </summary>
        Auth = 1,
    }
}
