/*
 * Collects an Edwin sensor's diagnostic counters in one object: nested models for vibration and
 * temperature readings, firmware updates and temperature ranges, plus flat counters for
 * activations, advertising packets, bytes read and written, reads, connections and brownout
 * resets.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.Edwin
{
    public class SensorEdwinSelfTestValueModel
    {
        /// <summary>
        /// The only non-nullable member, so it reads 0 when never set, while every other member
        /// stays null.
        /// </summary>
        public ushort index { get; set; }
        public uint? timestamp { get; set; }
        public VibrationReadingModel vibrationReading { get; set; }
        public TemperatureReadingModel temperatureReading { get; set; }
        public uint? numberOfActivations { get; set; }
        public FirmwareUpdateModel firmwareUpdate { get; set; }
        public uint? numberOfBroadcastedAdvertisingPackets { get; set; }
        public uint? numberOfReadBytes { get; set; }
        public uint? numberOfWrittenBytes { get; set; }
        public uint? numberOfReadHistorical { get; set; }
        public uint? numberOfReadTimeseries { get; set; }
        public TemperatureStatusModel temperatureStatus { get; set; }
        public uint? numberOfConnections { get; set; }
        public string previousBootedFirmwareVersion { get; set; }
        public uint? lastMeasurementIndex { get; set; }
        public byte? lastResetReason { get; set; }
        /// <summary>
        /// A nullable byte rather than a bool, so it may hold values other than 0 and 1.
        /// </summary>
        public byte? brownoutOccured { get; set; }
        public uint? firstRegistrationTimestamp { get; set; }
        public double? remainingEnergy { get; set; }
        public double? initialEnergy { get; set; }
        public uint? numberOfBrownoutResets { get; set; }
    }
}
