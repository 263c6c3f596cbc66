namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    /// <summary>
    /// A speed-control type for pump at which the pump is operating.
    /// </summary>
    public enum SpeedControlType
    {
        /// <summary>
        /// The pump is running with variable frequency or speed drive
        /// </summary>
        Variable,
        /// <summary>
        /// The pump is running with fixed frequency or speed drive
        /// </summary>
        Fixed,
    }
}
