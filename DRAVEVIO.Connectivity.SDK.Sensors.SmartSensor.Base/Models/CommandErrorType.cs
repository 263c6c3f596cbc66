namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// Members are numbered by position from 0, so reordering or inserting changes their numeric
    /// values.
    /// </summary>
    public enum CommandErrorType
    {
        CommandMismatch,
        Timeout,
        Hardware,
        Auth,
        /// <summary>
        /// Low vibration Detection Active Underway (manual input pending or "don't knock" running...)
        /// </summary>
        Lvdau,
        Otau,
        /// <summary>
        /// Sense recorder is in maintenance mode(see Maintenance Mode).
        /// </summary>
        Maintenance,
        /// <summary>
        /// Operation is not supported in this hardware version.
        /// </summary>
        FeatureNotSupported
    }
}
