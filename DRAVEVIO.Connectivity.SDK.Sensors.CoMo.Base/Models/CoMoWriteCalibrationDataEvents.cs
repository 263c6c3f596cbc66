/*
 * Names the flow events raised while calibration offsets are written. Outside code matches against
 * the public string IDs. The internal FlowEventType instances are each built once from the ID of
 * the same name when the class initializes.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public static class CoMoWriteCalibrationDataEvents
    {
        /// <summary>
        /// These are const, so their values are copied into compiled callers; changing one means
        /// rebuilding those callers too.
        /// </summary>
        public static class IDs
        {
            public const string WritingBatteryVoltageOffset = "WritingBatteryVoltageOffset";
            public const string WritingSkinTemperatureOffset = "WritingSkinTemperatureOffset";
            public const string WritingCPUTemperatureOffset = "WritingCPUTemperatureOffset";
            public const string WritingMEMSAccelerometerOffset = "WritingMEMSAccelerometerOffset";
            public const string WritingMEMSMagnetometerOffset = "WritingMEMSMagnetometerOffset";
            public const string WritingPiezoAccelerometerOffset = "WritingPiezoAccelerometerOffset";
            public const string WritingDigitalMicrophoneOffset = "WritingDigitalMicrophoneOffset";
        }

        /// <summary>
        /// Every event here is built from the ID of the same name, so the two sets stay in
        /// one-to-one match.
        /// </summary>
        internal static readonly FlowEventType WritingBatteryVoltageOffset = new FlowEventType(IDs.WritingBatteryVoltageOffset);

        internal static readonly FlowEventType WritingSkinTemperatureOffset = new FlowEventType(IDs.WritingSkinTemperatureOffset);

        internal static readonly FlowEventType WritingCPUTemperatureOffset = new FlowEventType(IDs.WritingCPUTemperatureOffset);

        internal static readonly FlowEventType WritingMEMSAccelerometerOffset = new FlowEventType(IDs.WritingMEMSAccelerometerOffset);

        internal static readonly FlowEventType WritingMEMSMagnetometerOffset = new FlowEventType(IDs.WritingMEMSMagnetometerOffset);

        internal static readonly FlowEventType WritingPiezoAccelerometerOffset = new FlowEventType(IDs.WritingPiezoAccelerometerOffset);

        internal static readonly FlowEventType WritingDigitalMicrophoneOffset = new FlowEventType(IDs.WritingDigitalMicrophoneOffset);
    }
}
