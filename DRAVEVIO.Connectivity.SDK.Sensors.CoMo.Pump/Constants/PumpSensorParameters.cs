/*
 * Maps a firmware version string to the nameplate or trend record size for that firmware, and
 * holds the fixed sizes of other pump fields as constants.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants
{
    internal class PumpSensorParameters : SensorParameters
    {
        internal const int NameplatePumpModelSize = 20;
        internal const int BearingNumberSize = 10;
        internal const int SpeedHarmonicsVelocityKpiSize = 176;
        internal const int SpeedHarmonicsAccelerationKpiSize = 176;
        internal const int BearingKpiSize = 108;
        private const int NameplateSize = 61;
        private const int NameplateSizeAfter_5_4_1 = 166;
        private const int TrendDataSize = 54;
        private const int TrendDataSizeAfter_5_3_3 = 75;
        private const int TrendDataSizeAfter_5_4_1 = 589;
        private const int TrendDataSizeAfter_5_7_0 = 591;

        internal static int GetNameplateSize(string firmwareVersion)
        {
            // A null firmware string gives a null version, which fails every comparison and yields
            // the older size.
            var version = firmwareVersion?.ToVersion();
            if (version >= "5.4.1".ToVersion()) return NameplateSizeAfter_5_4_1;
            return NameplateSize;
        }

        internal static int GetTrendSize(string firmwareVersion)
        {
            var version = firmwareVersion?.ToVersion();
            // Thresholds are checked newest first. For example, "5.5.0" misses 5.7.0, meets 5.4.1
            // and returns 589, whereas checking 5.3.3 first would return 75 for every newer
            // firmware.
            if (version >= "5.7.0".ToVersion()) return TrendDataSizeAfter_5_7_0;
            if (version >= "5.4.1".ToVersion()) return TrendDataSizeAfter_5_4_1;
            if (version >= "5.3.3".ToVersion()) return TrendDataSizeAfter_5_3_3;
            return TrendDataSize;
        }
    }
}
