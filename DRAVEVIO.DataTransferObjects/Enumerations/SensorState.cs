namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining valid sensor states.
    /// </summary>
    public enum SensorState
    {
        /// <summary>
        /// State when the sensor has been linked/connected to an asset. In this state the sensor has no measurement interval and does not send any measurements.
        /// </summary>
        Provisioned = 1,

        /// <summary>
        /// State when the sensor is in a linked/connected state and has a working measurement interval. In this state the sensor regularly sends measurements.
        /// </summary>
        Active = 2,

        /// <summary>
        /// State when the sensor is still linked/connected to an asset. In this state the sensor does not receive a measurement interval, until it's changed from Inactive state to Active state.
        /// </summary>
        Inactive = 3,

        /// <summary>
        /// State when the sensor is removed from the asset. In this state the sensor is unlinked/disconnected from its asset, although it still remains active.
        /// </summary>
        Decommissioned = 4,

        /// <summary>
        /// State when the sensor is deactivated. In this state the sensor is deactivated and ready to gets connected to another asset.
        /// </summary>
        Deactivated = 5
    }
}
