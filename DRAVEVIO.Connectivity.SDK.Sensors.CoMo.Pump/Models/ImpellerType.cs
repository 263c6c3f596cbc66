namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    /// <summary>
    /// The impeller options
    /// </summary>
    public enum ImpellerType
    {
        /// <summary>
        /// When the impeller is a semi open/closed.
        /// </summary>
        Unused,
        /// <summary>
        /// When the channel type, not vortex one ML template is selected
        /// </summary>
        Channel,
        /// <summary>
        /// When the vortex machinery ML template is selected
        /// </summary>
        Vortex
    }
}
