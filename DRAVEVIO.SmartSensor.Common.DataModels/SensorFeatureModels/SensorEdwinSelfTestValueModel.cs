using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    /// <summary>
    /// Self-test counters and status. Almost every field is nullable, so an unreported value stays
    /// distinct from a real zero. Index is not nullable and reads 0 when unset. BrownoutOccured is
    /// a raw byte, not a bool.
    /// </summary>
    public class SensorEdwinSelfTestValueModel
    {
        public ushort Index { get; set; }
        public uint? Timestamp { get; set; }
        public VibrationReadingModel VibrationReading { get; set; }
        public TemperatureReadingModel TemperatureReading { get; set; }
        public uint? NumberOfActivations { get; set; }
        public FirmwareUpdateModel FirmwareUpdate { get; set; }
        public uint? NumberOfBroadcastedAdvertisingPackets { get; set; }
        public uint? NumberOfReadBytes { get; set; }
        public uint? NumberOfWrittenBytes { get; set; }
        public uint? NumberOfReadHistorical { get; set; }
        public uint? NumberOfReadTimeseries { get; set; }
        public TemperatureStatus TemperatureStatus { get; set; }
        public uint? NumberOfConnections { get; set; }
        public string PreviousBootedFirmwareVersion { get; set; }
        public uint? LastMeasurementIndex { get; set; }
        public byte? LastResetReason { get; set; }
        public byte? BrownoutOccured { get; set; }
        public uint? FirstRegistrationTimestamp { get; set; }
        public double? RemainingEnergy { get; set; }
        public double? InitialEnergy { get; set; }
        public uint? NumberOfBrownoutResets { get; set; }
    }
}
