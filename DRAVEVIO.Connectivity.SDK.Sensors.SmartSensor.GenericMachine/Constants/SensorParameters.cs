using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System.Collections.Generic;
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Constants
{
    /// <summary>
    /// Container class for internal Parameters for Generic Machine
    /// </summary>
    internal static class SensorParameters
    {
        #region "Size Constants"

        /// <summary>
        /// Packet size. 16 Bytes.
        /// </summary>
        internal const int PacketSize = 16;

        /// <summary>
        /// Nameplate Size.
        /// </summary>
        internal const int NameplateSize = 179;

        /// <summary>
        /// Nameplate Bearing name Size. 10 Bytes.
        /// </summary>
        internal const int NameplateBearingSize = 10;

        /// <summary>
        /// Nameplate Motor name Size. 40 Bytes.
        /// </summary>
        internal const int NameplateMotorNameSize = 40;

        /// <summary>
        /// Nameplate SerialNumber Size. 20 Bytes.
        /// </summary>
        internal const int NameplateSerialSize = 20;

        /// <summary>
        /// Cumulative Response Size. 16 Bytes.
        /// </summary>
        internal const int CumulativeSize = 16;

        /// <summary>
        /// The max number of trend items.
        /// </summary>
        internal const int MaxTrendCount = 720;

        /// <summary>
        /// Trend Response Size. 14 Bytes. Applies to previous versions.
        /// </summary>
        private const int TrendSize1_0 = 14;

        /// <summary>
        /// Trend Response Size. 18 Bytes.
        /// </summary>
        private const int TrendSize1_2 = 18;

        /// <summary>
        /// Tag Config Response Size. 20 Bytes.
        /// </summary>
        private const int TagConfigSize = 20;

        /// <summary>
        /// Get's the expected packet size for the "Trend History List packet"
        /// Different versions of the device firmware have different expected packet sizes.
        /// </summary>
        /// <param name="firmwareVersion">The version of the firmware.</param>
        /// <returns>The expected packet size.</returns>
        internal static int GetTrendSize(string firmwareVersion)
        {
            // When firmwareVersion is null the call is skipped and version stays null. The
            // comparison below then fails, so a null firmware string gets the 14-byte size.
            var version = firmwareVersion?.ToVersion();

            // This compares parsed versions, not strings. For example, "1.2" and "2.0" both get 18
            // bytes, while "1.1" gets 14. Moving the threshold changes how trend packets are
            // framed for every device at or above it.
            if (version >= "1.2".ToVersion())
                return TrendSize1_2;

            // This fallback covers firmware below 1.2 and the null case.
            return TrendSize1_0;
        }

        /// <summary>
        /// Get's the expected packet size for the "Tag Config List packet"
        /// Different versions of the device firmware have different expected packet sizes.
        /// </summary>
        /// <param name="firmwareVersion">The version of the firmware.</param>
        /// <returns>The expected packet size.</returns>
        internal static int GetTagConfigSize(string firmwareVersion)
        {
            // Every firmware version, including null, gets the same 20-byte size. A
            // version-dependent size would have to branch here as GetTrendSize does.
            return TagConfigSize;
        }
        #endregion

        #region "Health Constants"

        /// <summary>
        /// Health constants.
        /// </summary>
        internal class Health
        {
            /// <summary>
            /// Alarm level health.
            /// </summary>
            internal const int Alarm = 2;

            /// <summary>
            /// Warning level health.
            /// </summary>
            internal const int Warning = 1;

            /// <summary>
            /// Ok level health.
            /// </summary>
            internal const int Ok = 0;

            /// <summary>
            /// broken rotor warning level
            /// </summary>
            internal const short BrokenRotorWarningLevel = 25;

            /// <summary>
            /// broken rotor alarm level
            /// </summary>
            internal const short BrokenRotorAlarmLevel = 50;

            /// <summary>
            /// cool warning level
            /// </summary>
            internal const float CoolWarningLevel = 70.0F;

            /// <summary>
            /// cool alarm level
            /// </summary>
            internal const float CoolAlarmLevel = 80.0F;

            /// <summary>
            /// eccentricity warning level
            /// </summary>
            internal const short EccentricityWarningLevel = 25;

            /// <summary>
            /// eccentricity alarm level
            /// </summary>
            internal const short EccentricityAlarmLevel = 50;

            /// <summary>
            /// overload warning level
            /// </summary>
            internal const float OverloadWarningLevel = 100.0F;

            /// <summary>
            /// overload alarm level
            /// </summary>
            internal const float OverloadAlarmLevel = 110.0F;
        }
        #endregion
    }
}
