namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    using Core.Command;

    /// <summary>
    /// Custom events provided by the Pump Sensor.
    /// </summary>
    /// <seealso cref="FlowEventType"/>
    public static class PumpSensorReadMeasurementEvents
    {
        /// <summary>
        /// Each event name equals the matching constant in IDs, which is the public way to
        /// recognise these internal events.
        /// </summary>
        internal static readonly FlowEventType AuthenticatingEvent = new FlowEventType("Authenticating");
        internal static readonly FlowEventType ReadingBatteryEvent = new FlowEventType("ReadingBattery");
        internal static readonly FlowEventType ReadingNameplateEvent = new FlowEventType("ReadingNameplate");
        internal static readonly FlowEventType SelfTestEvent = new FlowEventType("SelfTest");
        internal static readonly FlowEventType ReadingCumulativeEvent = new FlowEventType("ReadingCumulative");
        /// <summary>
        /// This event carries an int payload, while the events above carry none.
        /// </summary>
        internal static readonly FlowEventType ReadingTrendStartEvent = new FlowEventType("ReadingTrend", typeof(int));
        /// <summary>
        /// The payload is a PumpSensorTrendProgress, holding the trend just read plus the current
        /// and total counts.
        /// </summary>
        internal static readonly FlowEventType ReadingTrendProgressEvent = new FlowEventType("ReadingTrendProgress", typeof(PumpSensorTrendProgress));
        internal static readonly FlowEventType ReadingTrendOnDemandEvent = new FlowEventType("ReadingTrendOnDemand");

        /// <summary>
        /// Custom flow events identifiers
        /// </summary>
        public static class IDs
        {
            /// <summary>
            /// Authenticating flow event identifier
            /// </summary>
            public const string Authenticating = "Authenticating";
            /// <summary>
            /// ReadingBattery flow event identifier
            /// </summary>
            public const string ReadingBattery = "ReadingBattery";
            /// <summary>
            /// ReadingNameplate flow event identifier
            /// </summary>        
            public const string ReadingNameplate = "ReadingNameplate";
            /// <summary>
            /// SelfTest flow event identifier
            /// </summary>        
            public const string SelfTest = "SelfTest";
            /// <summary>
            /// ReadingCumulative flow event identifier
            /// </summary>        
            public const string ReadingCumulative = "ReadingCumulative";
            /// <summary>
            /// ReadingTrend flow event identifier
            /// </summary>        
            public const string ReadingTrend = "ReadingTrend";
            /// <summary>
            /// ReadingTrendProgress flow event identifier
            /// </summary>        
            public const string ReadingTrendProgress = "ReadingTrendProgress";
            /// <summary>
            /// ReadingTrendOnDemand flow event identifier
            /// </summary>        
            public const string ReadingTrendOnDemand = "ReadingTrendOnDemand";
        }
    }
}
