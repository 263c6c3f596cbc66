using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors
{
    /// <summary>
    /// The app's own steps of a sensor job, dispatched like the SDK's flow events and translated by the sensor's IEventTranslator.
    /// </summary>
    public static class CustomFlowEvents
    {
        /// <summary>
        /// Translators match these by identifier string (the ECM drive one switches on
        /// "ReadingNameplate"), so renaming an identifier silently drops its text.
        /// </summary>
        public static readonly FlowEventType ConnectingEvent = new FlowEventType("Connecting");
        public static readonly FlowEventType EndEvent = new FlowEventType("End");
        public static readonly FlowEventType AuthenticatingEvent = new FlowEventType("Authenticating");
        public static readonly FlowEventType WriteTimeEvent = new FlowEventType("WriteTime");
        public static readonly FlowEventType SetTimeZoneEvent = new FlowEventType("SetTimeZone");
        public static readonly FlowEventType SetPowerSavingIntervalEvent = new FlowEventType("SetPowerSavingInterval");
        public static readonly FlowEventType ReadingFirmwareEvent = new FlowEventType("ReadingFirmware");
        public static readonly FlowEventType ReadingHardwareRevisionEvent = new FlowEventType("ReadingHardwareRevision");
        public static readonly FlowEventType ReadingManufacturerNameEvent = new FlowEventType("ReadingManufacturerName");
        public static readonly FlowEventType ReadingNameplateEvent = new FlowEventType("ReadingNameplate");
        public static readonly FlowEventType WriteNameplateEvent = new FlowEventType("WriteNameplate");
        /// <summary>
        /// These two names lack the Event suffix, but their identifiers still equal the name
        /// without it.
        /// </summary>
        public static readonly FlowEventType ReadingConfig = new FlowEventType("ReadingConfig");
        public static readonly FlowEventType WriteConfig = new FlowEventType("WriteConfig");
        public static readonly FlowEventType ReadingRawDataEvent = new FlowEventType("ReadingRawData");
        public static readonly FlowEventType ReadingHistoricalDataEvent = new FlowEventType("ReadingHistoricalData");
        /// <summary>
        /// The field name and the identifier differ; translators must match "ReadingTrendOnDemand".
        /// </summary>
        public static readonly FlowEventType ReadMeasurementOnDemand = new FlowEventType("ReadingTrendOnDemand");
        public static readonly FlowEventType ReadCalibratedData = new FlowEventType("ReadCalibratedData");
        public static readonly FlowEventType WriteCalibratedData = new FlowEventType("WriteCalibratedData");
        public static readonly FlowEventType DamageReportEvent = new FlowEventType("DamageReport");
        public static readonly FlowEventType ChangeOperatingModeEvent = new FlowEventType("ChangeOperatingMode");
        public static readonly FlowEventType ActivateBootloaderMode = new FlowEventType("ActivateBootloaderMode");
    }
}
