/*
 * Defines the named flow events raised while measurements are read from a sensor: battery,
 * nameplate, self-test, trend, trend start, trend progress, trend on demand and battery-matrix
 * configuration. Each event object is built once, at type initialization, from the string constant
 * with the matching name in the nested IDs class. The event objects are internal, while the IDs
 * are public constants, so code outside the assembly can refer to these events only by their
 * string identifiers.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Two events declare a payload type when built: trend start with int and trend progress with
    /// CoMoTrendProgress. The other six pass only their identifier.
    /// </summary>
    public static class CoMoReadMeasurementEvents
    {
        /// <summary>
        /// ReadingBatteryEvent
        /// </summary>
        internal static readonly FlowEventType ReadingBatteryEvent = new FlowEventType(IDs.ReadingBattery);

        /// <summary>
        /// ReadingNameplateEvent
        /// </summary>
        internal static readonly FlowEventType ReadingNameplateEvent = new FlowEventType(IDs.ReadingNameplate);

        /// <summary>
        /// ReadingSelfTestEvent
        /// </summary>
        internal static readonly FlowEventType ReadingSelfTestEvent = new FlowEventType(IDs.ReadingSelfTest);

        /// <summary>
        /// ReadingTrendEvent
        /// </summary>
        internal static readonly FlowEventType ReadingTrendEvent = new FlowEventType(IDs.ReadingTrend);

        /// <summary>
        /// ReadingTrendStartEvent
        /// </summary>
        internal static readonly FlowEventType ReadingTrendStartEvent =
            new FlowEventType(IDs.ReadingTrendStart, typeof(int));

        /// <summary>
        /// ReadingTrendProgressEvent
        /// </summary>
        internal static readonly FlowEventType ReadingTrendProgressEvent =
            new FlowEventType(IDs.ReadingTrendProgress, typeof(CoMoTrendProgress));

        /// <summary>
        /// ReadingTrendOnDemandEvent
        /// </summary>
        internal static readonly FlowEventType ReadingTrendOnDemandEvent = new FlowEventType(IDs.ReadingTrendOnDemand);
        
        /// <summary>
        /// ReadingBatteryMatrixConfigurationEvent
        /// </summary>
        internal static readonly FlowEventType ReadingBatteryMatrixConfigurationEvent = new FlowEventType(IDs.ReadingBatteryMatrixConfiguration);

        /// <summary>
        /// Each constant's value equals its own name. Because they are const, other assemblies copy
        /// the value at compile time, so changing a string means rebuilding those callers to keep
        /// event identifiers matching.
        /// </summary>
        public static class IDs
        {
            /// <summary>
            /// ReadingBattery
            /// </summary>
            public const string ReadingBattery = "ReadingBattery";

            /// <summary>
            /// ReadingNameplate
            /// </summary>
            public const string ReadingNameplate = "ReadingNameplate";

            /// <summary>
            /// ReadingSelfTest
            /// </summary>
            public const string ReadingSelfTest = "ReadingSelfTest";

            /// <summary>
            /// ReadingTrend
            /// </summary>
            public const string ReadingTrend = "ReadingTrend";

            /// <summary>
            /// ReadingTrendStart
            /// </summary>
            public const string ReadingTrendStart = "ReadingTrendStart";

            /// <summary>
            /// ReadingTrendProgress
            /// </summary>
            public const string ReadingTrendProgress = "ReadingTrendProgress";

            /// <summary>
            /// ReadingTrendOnDemand
            /// </summary>
            public const string ReadingTrendOnDemand = "ReadingTrendOnDemand";

            /// <summary>
            /// ReadingBatteryMatrixConfiguration
            /// </summary>
            public const string ReadingBatteryMatrixConfiguration = "ReadingBatteryMatrixConfiguration";
        }
    }
}
