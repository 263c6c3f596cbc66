using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants
{
    internal class MotorSensorParameters : SensorParameters
    {
        internal const int NameplateSize = 179;
        private const int TrendDataSize = 40;
        private const int TrendDataSizeAfter_5_3_3 = 55;
        private const int TrendDataSizeAfter_5_4_1 = 561;
        private const int TrendDataSizeAfter_5_7_0 = 563;

        /// <summary>
        /// Checks run from newest to oldest, so 5.7.2 gets 563 rather than 561. Example: 5.5.0
        /// gives 561 and 5.3.3 gives 55.
        /// </summary>
        internal static int GetTrendSize(string firmwareVersion)
        {
            var version = firmwareVersion?.ToVersion();
            if (version >= "5.7.0".ToVersion()) return TrendDataSizeAfter_5_7_0;
            if (version >= "5.4.1".ToVersion()) return TrendDataSizeAfter_5_4_1;
            if (version >= "5.3.3".ToVersion()) return TrendDataSizeAfter_5_3_3;
            return TrendDataSize;
        }
    }
}
