namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants
{
    /// <summary>
    /// At the 150-second minimum, 24 checks span at least 3600 seconds.
    /// </summary>
    public static class OnOffDetection
    {
        /// <summary>
        /// Maximum number of on/off checks
        /// </summary>
        public const int MaximumOnOffCheckCount = 24;

        /// <summary>
        /// Minimum interval between on/off checks
        /// </summary>
        public const int MinimumOnOffCheckIntervalSeconds = 150;
    }
}
