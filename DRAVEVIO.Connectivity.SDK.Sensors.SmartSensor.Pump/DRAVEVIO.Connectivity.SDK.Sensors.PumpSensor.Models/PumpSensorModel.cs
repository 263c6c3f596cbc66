namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models
{
    /// <summary>
    /// An enumeration of pump types
    /// </summary>
    public enum PumpType
    {
        /// <summary>
        /// Channel Pump
        /// </summary>
        ChannelPump = 1,

        /// <summary>
        /// Vortex pump
        /// </summary>
        VortexPump = 2,

        /// <summary>
        /// Side Channel Pump
        /// </summary>
        SideChannelPump = 3,

        /// <summary>
        /// Rotary spindle pump
        /// </summary>
        RotarySpindlePump = 4,

        /// <summary>
        /// Rotary vane pump
        /// </summary>
        RotaryVanePump = 5,

        /// <summary>
        /// Rotary gear pump
        /// </summary>
        RotaryGearPump = 6
    }

    /// <summary>
    /// An enumeration of speed control types
    /// </summary>
    public enum SpeedControlType
    {
        /// <summary>
        /// Variable
        /// </summary>
        Variable,

        /// <summary>
        /// Fixed
        /// </summary>
        Fixed
    }
}
