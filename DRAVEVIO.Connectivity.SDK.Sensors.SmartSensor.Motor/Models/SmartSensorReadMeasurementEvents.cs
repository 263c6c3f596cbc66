using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines smart sensor read measurement events.
    /// </summary>
    public static class SmartSensorReadMeasurementEvents
    {
        /// <summary>
        /// Defines authentication event.
        /// </summary>
        internal static readonly FlowEventType AuthenticatingEvent = new FlowEventType("Authenticating");

        /// <summary>
        /// Defines reading battery event.
        /// </summary>
        internal static readonly FlowEventType ReadingBatteryEvent = new FlowEventType("ReadingBattery");

        /// <summary>
        /// Defines reading nameplate event.
        /// </summary>
        internal static readonly FlowEventType ReadingNameplateEvent = new FlowEventType("ReadingNameplate");

        /// <summary>
        /// Defines self test event.
        /// </summary>
        internal static readonly FlowEventType SelfTestEvent = new FlowEventType("SelfTest");

        /// <summary>
        /// Defines SpeedMagRMSWrite event.
        /// </summary>
        internal static readonly FlowEventType WriteSpeedMagRMS = new FlowEventType("WriteSpeedMagRMS");

        /// <summary>
        /// Defines reading cumulative event.
        /// </summary>
        internal static readonly FlowEventType ReadingCumulativeEvent = new FlowEventType("ReadingCumulative");

        /// <summary>
        /// Defines reading trend data event.
        /// </summary>
        internal static readonly FlowEventType ReadingTrendStartEvent = new FlowEventType("ReadingTrend", typeof(int));

        /// <summary>
        /// Defines reading trend data progress event.
        /// </summary>
        internal static readonly FlowEventType ReadingTrendProgressEvent = new FlowEventType("ReadingTrendProgress", typeof(SmartSensorTrendProgress));

        /// <summary>
        /// Defines reading trend data on demand event.
        /// </summary>
        internal static readonly FlowEventType ReadingTrendOnDemandEvent = new FlowEventType("ReadingTrendOnDemand");

        /// <summary>
        /// Defines the event Ids.
        /// </summary>
        public static class IDs
        {
            /// <summary>
            /// Authenticating.
            /// </summary>
            public const string Authenticating = "Authenticating";

            /// <summary>
            /// Reading battery.
            /// </summary>
            public const string ReadingBattery = "ReadingBattery";

            /// <summary>
            /// Reading nameplate.
            /// </summary>
            public const string ReadingNameplate = "ReadingNameplate";

            /// <summary>
            /// Self test.
            /// </summary>
            public const string SelfTest = "SelfTest";

            /// <summary>
            /// Write SpeedMagRMS.
            /// </summary>
            public const string WriteSpeedMagRMS = "WriteSpeedMagRMS";

            /// <summary>
            /// Reading cumulative.
            /// </summary>
            public const string ReadingCumulative = "ReadingCumulative";

            /// <summary>
            /// Reading trend.
            /// </summary>
            public const string ReadingTrend = "ReadingTrend";

            /// <summary>
            /// Reading trend progress.
            /// </summary>
            public const string ReadingTrendProgress = "ReadingTrendProgress";

            /// <summary>
            /// Reading trend on demand.
            /// </summary>
            public const string ReadingTrendOnDemand = "ReadingTrendOnDemand";
        }
    }
}
