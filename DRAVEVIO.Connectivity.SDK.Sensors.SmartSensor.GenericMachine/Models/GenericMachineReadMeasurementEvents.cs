/*
 * Declares the flow event types raised while reading measurements, each built from a string
 * identifier in the nested IDs class. The event fields are internal for use by the processors,
 * while the identifiers are public constants so code outside the assembly can match incoming
 * events by name.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models
{
    /// <summary>
    /// Flow events types for IReadMeasurementListener.
    /// </summary>
    public static class GenericMachineReadMeasurementEvents
    {
        internal static readonly FlowEventType AuthenticatingEvent = new FlowEventType(IDs.Authenticating);
        internal static readonly FlowEventType ReadingBatteryEvent = new FlowEventType(IDs.ReadingBattery);
        internal static readonly FlowEventType ReadingNameplateEvent = new FlowEventType(IDs.ReadingNameplate);
        internal static readonly FlowEventType SelfTestEvent = new FlowEventType(IDs.SelfTest);
        internal static readonly FlowEventType WriteSpeedMagRMS = new FlowEventType(IDs.WriteSpeedMagRMS);
        internal static readonly FlowEventType ReadingCumulativeEvent = new FlowEventType(IDs.ReadingCumulative);
        /// <summary>
        /// The trend start event carries an int payload and the progress event carries a
        /// GenericMachineTrendProgress; the other events carry no payload type.
        /// </summary>
        internal static readonly FlowEventType ReadingTrendStartEvent =
            new FlowEventType(IDs.ReadingTrend, typeof(int));
        internal static readonly FlowEventType ReadingTrendProgressEvent =
            new FlowEventType(IDs.ReadingTrendProgress, typeof(GenericMachineTrendProgress));

        internal static readonly FlowEventType ReadingTrendOnDemandEvent =
            new FlowEventType(IDs.ReadMeasurementOnDemand);

        /// <summary>
        /// Each identifier string equals its constant's name, and changing one changes the ID of
        /// the matching event.
        /// </summary>
        public static class IDs
        {
            public const string Authenticating = "Authenticating";
            public const string ReadingBattery = "ReadingBattery";
            public const string ReadingNameplate = "ReadingNameplate";
            public const string SelfTest = "SelfTest";
            public const string WriteSpeedMagRMS = "WriteSpeedMagRMS";
            public const string ReadingCumulative = "ReadingCumulative";
            public const string ReadingTrend = "ReadingTrend";
            public const string ReadingTrendProgress = "ReadingTrendProgress";
            public const string ReadMeasurementOnDemand = "ReadMeasurementOnDemand";
        }
    }
}
