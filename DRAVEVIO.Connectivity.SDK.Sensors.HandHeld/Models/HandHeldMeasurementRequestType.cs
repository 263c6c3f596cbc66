namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    /// <summary>
    /// Kinds of measurement request. Full = 0 and AdHoc = 1.
    /// </summary>
    public enum HandHeldMeasurementRequestType
    {
        Full,
        AdHoc,
        /// <summary>
        /// This is an alias with the same value as Full (0), so at run time it cannot be told apart
        /// from Full, and a switch cannot have a case for both.
        /// </summary>
        MeasurementEventData = Full
    }
}
