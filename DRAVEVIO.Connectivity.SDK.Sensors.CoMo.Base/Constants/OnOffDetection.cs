/*
 * Limits for on/off checks; 24 checks at the 150-second minimum span 3600 seconds.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    public static class OnOffDetection
    {
        public const int MaximumOnOffCheckCount = 24;
        public const int MinimumOnOffCheckIntervalSeconds = 150;
    }
}
