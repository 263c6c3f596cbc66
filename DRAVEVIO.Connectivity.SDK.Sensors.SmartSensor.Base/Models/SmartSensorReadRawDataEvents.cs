/*
 * Flow event types for raw data reading: the instances are internal, but their string IDs are
 * public constants, so outside code can match events by ID.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    public static class SmartSensorReadRawDataEvents
    {
        internal static readonly FlowEventType AuthenticatingEvent =
            new FlowEventType(IDs.Authenticating);

        internal static readonly FlowEventType ReadingRawDataEvent =
            new FlowEventType(IDs.ReadingRawData);

        public static class IDs
        {
            public const string Authenticating = "ss_raw_data_authenticating";
            public const string ReadingRawData = "ss_raw_data_read";
        }
    }
}
