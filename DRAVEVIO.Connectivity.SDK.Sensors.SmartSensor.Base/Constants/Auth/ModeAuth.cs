namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Auth
{
    /// <summary>
    /// Modes of the authentication.
    /// </summary>
    internal class ModeAuth
    {
        /// <summary>
        /// Default mode.
        /// </summary>
        internal const byte Default = 0x01;

        /// <summary>
        /// Locked by password.
        /// </summary>
        internal const byte PasswordLocked = 0x02;

        /// <summary>
        /// Locked by AID.
        /// </summary>
        internal const byte AidLocked = 0x03;
    }
}
