namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining valid device categories.
    /// </summary>
    public enum DeviceCategory
    {
        /// <summary>
        /// Cassia type gateway.
        /// </summary>
        Cassia = 1,

        /// <summary>
        /// Aruba type gateway.
        /// </summary>
        Aruba = 2,

        /// <summary>
        /// ArubaEdge type gateway.
        /// </summary>
        ArubaEdge = 3,

        /// <summary>
        /// On premise type gateway.
        /// </summary>
        OnPremise = 4,

        /// <summary>
        /// MachSense-R gateway.
        /// </summary>
        MachSenseR = 5,
    }
}
