/*
 * Holds the firmware version strings, plus the byte sizes, limits and health thresholds used to
 * parse and build sensor packets. GetTrendSize and GetTagConfigSize turn a firmware version string
 * into a comparable version and pick a record size by threshold. Newer firmware sends longer trend
 * and tag-config records.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Constants
{
    /// <summary>
    /// Defines the supported smart sensor firmware variants.
    /// </summary>
    public class Firmware
    {
        /// <summary>
        /// Defines the 7.8 version.
        /// </summary>
        public const string Version7_8 = "7.8";

        /// <summary>
        /// Defines the 8.5 version.
        /// </summary>
        public const string Version8_5 = "8.5";

        /// <summary>
        /// Defines the 8.6 version.
        /// </summary>
        public const string Version8_6 = "8.6";

        /// <summary>
        /// Defines the 8.7 version.
        /// </summary>
        public const string Version8_7 = "8.7";

        /// <summary>
        /// Defines the 9.0 version.
        /// </summary>
        public const string Version9_0 = "9.0";

        /// <summary>
        /// Defines the 9.3 version.
        /// </summary>
        public const string Version9_3 = "9.3";

        /// <summary>
        /// Defines the 9.4 version.
        /// </summary>
        public const string Version9_4 = "9.4";
    }

    internal class SensorParameters
    {
        /// <summary>
        /// NameplateWriter uses the same 16 and 179 as literals.
        /// </summary>
        internal const int PacketSize = 16;
        internal const int NameplateSize = 179;
        internal const int NameplateBearingSize = 10;
        internal const int NameplateMotorNameSize = 40;
        internal const int NameplateSerialSize = 20;
        internal const int CumulativeSize = 16;
        internal const int TimeIndexSize = 3;
        internal const int SpeedMagRMSSize = 11;
        internal const int PowerNoLoad = 0;
        /// <summary>
        /// This is the upper limit on trend records.
        /// </summary>
        internal const int MaxTrendCount = 720;

        /// <summary>
        /// These trend record sizes grow with firmware. GetTrendSize chooses among them.
        /// </summary>
        private const int TrendSize = 29;
        private const int TrendSizeAfter8_5 = 32;
        private const int TrendSizeAfter8_7 = 48;
        private const int TrendSizeAfter9_3 = 67;

        /// <summary>
        /// Firmware 9.0 and later uses the 20-byte tag config.
        /// </summary>
        private const int TagConfigSize = 19;
        private const int TagConfigSizeAfter9_0 = 20;

        /// <summary>
        /// Ok, Warning and Alarm are ordered codes 0, 1 and 2. Each KPI has a warning level below
        /// its alarm level.
        /// </summary>
        internal class Health
        {
            internal const int Alarm = 2;
            internal const int Warning = 1;
            internal const int Ok = 0;

            internal const short BrokenRotorWarningLevel = 25;
            internal const short BrokenRotorAlarmLevel = 50;

            internal const float CoolWarningLevel = 70.0f;
            internal const float CoolAlarmLevel = 80.0f;

            internal const short EccentricityWarningLevel = 25;
            internal const short EccentricityAlarmLevel = 50;

            internal const float OverloadWarningLevel = 100.0f; 
            internal const float OverloadAlarmLevel = 110.0f; 
        }

        /// <summary>
        /// The thresholds are checked from newest to oldest, so the first match is the highest one
        /// that applies. For example, "8.6" fails 9.3 and 8.7 but passes 8.5, so it returns 32.
        /// "9.4" returns 67 and "8.0" returns 29. Checking 8.5 first would give 32 to all newer
        /// firmware.
        /// </summary>
        internal static int GetTrendSize(string firmwareVersion)
        {
            var firmware = firmwareVersion?.ToVersion();
            if (firmware >= Firmware.Version9_3.ToVersion())
                return TrendSizeAfter9_3;
            else if (firmware >= Firmware.Version8_7.ToVersion())
                return TrendSizeAfter8_7;
            else if (firmware >= Firmware.Version8_5.ToVersion())
                return TrendSizeAfter8_5;
            else
                return TrendSize;
        }

        /// <summary>
        /// "9.0" and anything later returns 20. Earlier versions return 19.
        /// </summary>
        internal static int GetTagConfigSize(string firmwareVersion)
        {
            var firmware = firmwareVersion?.ToVersion();
            if (firmware >= Firmware.Version9_0.ToVersion())
                return TagConfigSizeAfter9_0;
            else
                return TagConfigSize;
        }
    }
}
