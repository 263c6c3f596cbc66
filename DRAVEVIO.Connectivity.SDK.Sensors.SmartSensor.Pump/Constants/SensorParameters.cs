/*
 * Holds byte sizes of pump sensor payloads and picks the nameplate and trend sizes from the
 * firmware version string, so newer firmware gets its longer layout.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Constants
{
    using SDK.Core.Utils;
    using System;

    internal static class SensorParameters
    {
        internal const int PacketSize = 16;
        internal const int CumulativeSize = 6;
        internal const int TimeIndexSize = 3;
        internal const int NameplateModelSize = 20;

        private const int NameplateSizeBefore2_1 = 60;
        private const int NameplateSizeAfter2_1 = 61;
        private const int TrendSize = 50;
        private const int TrendSizeAfter2_1 = 52;
        private const int TrendSizeAfter2_4 = 56;
        private const int TrendSizeAfter2_5 = 76;
        private const int TagConfigSize = 19;

        internal static int GetNameplateSize(string firmwareVersion)
        {
            Version version = firmwareVersion?.ToVersion();

            // Versions 2.1 and later give 61 bytes; anything earlier gives 60.
            if (version >= Firmware.Version2_1.ToVersion())
                return NameplateSizeAfter2_1;

            return NameplateSizeBefore2_1;
        }

        internal static int GetTrendSize(string firmwareVersion)
        {
            Version version = firmwareVersion?.ToVersion();

            // Checks run from the newest threshold down, so the first match wins; for example,
            // "2.4" fails the 2.5 test and returns 56, while "2.0" falls through to 50.
            if (version >= Firmware.Version2_5.ToVersion())
                return TrendSizeAfter2_5;
            if (version >= Firmware.Version2_4.ToVersion())
                return TrendSizeAfter2_4;
            if (version >= Firmware.Version2_1.ToVersion())
                return TrendSizeAfter2_1;

            return TrendSize;
        }

        internal static int GetTagConfigSize(string firmwareVersion)
        {
            // The version is ignored; every firmware gets 19 bytes.
            return TagConfigSize;
        }
    }
}
