using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    /// <summary>
    /// The error type says what went wrong; Code is optional and stays 0 when not given.
    /// </summary>
    public class EdwinError : CommandErrorBase
    {
        public EdwinError(EdwinErrorType type, int code = 0)
        {
            Type = type;
            Code = code;
        }

        public EdwinErrorType Type { get; }

        public int Code { get; }

        public override string ToString() => $"EdwinError: {Type}";
    }

    internal static class EdwinEvents
    {
        internal static readonly FlowEventType ReadingFirmwareEvent = new FlowEventType("ReadingFirmware");
        internal static readonly FlowEventType WriteTimeEvent = new FlowEventType("WriteTime");
        internal static readonly FlowEventType SelfTestEvent = new FlowEventType("SelfTest");
        internal static readonly FlowEventType ReadingTrendEvent = new FlowEventType("ReadingTrend");
    }

    /// <summary>
    /// The binary layout comes from the write order in EdwinEncoder.EncodeWriteNameplate, not from
    /// this declaration. Reordering properties here changes nothing on the wire.
    /// </summary>
    public class EdwinNameplate
    {
        public uint NameplateModificationTimestamp { get; set; }
        public uint SensorManufacturingTimestamp { get; set; }
        public uint SensorRegistrationTimestamp { get; set; }
        public uint SensorActivationTimestamp { get; set; }
        public uint SensorSerialNumber { get; set; }
        public uint Reserved { get; set; }
        public uint SensorPartNumber { get; set; }
        public uint SensorReplacedSerialNumber { get; set; }
        /// <summary>
        /// Written with a fixed length of 64 by the nameplate encoder.
        /// </summary>
        public string SensorDescription { get; set; }
        public uint BearingManufacturingTimestamp { get; set; }
        public uint BearingSerialNumber { get; set; }
        public uint BearingPartNumber { get; set; }
        public uint BearingNominalSpeed { get; set; }
        public float LocationLongitude { get; set; }
        public float LocationLatitude { get; set; }
        /// <summary>
        /// Expected as exactly six colon-separated hex bytes. Any other shape is sent as six zero
        /// bytes, and a part that is not hex throws.
        /// </summary>
        public string SensorAddress { get; set; }
        public short Index { get; set; }

        /// <summary>
        /// A sensor whose nameplate carries no activation sleeps until it is activated again (transport mode).
        /// </summary>
        public void ActivateDeepSleepMode()
        {
            // A zero activation timestamp is the "not activated" value the summary refers to.
            SensorActivationTimestamp = 0;
        }
    }

    /// <summary>
    /// The temperatures are signed bytes, so they hold -128 to 127 only.
    /// </summary>
    public class EdwinTrend
    {
        public uint Timestamp { get; set; }
        public uint Idx { get; set; }
        public float AccRMS { get; set; }
        public float Peak { get; set; }
        public float VelRMS { get; set; }
        public float Kurtosis { get; set; }
        public float Skewness { get; set; }
        public float FormFactor { get; set; }
        public sbyte TemperatureTop { get; set; }
        public sbyte TemperatureBottom { get; set; }
        public sbyte TemperatureMcu { get; set; }
        public byte BearingFlags { get; set; }
        public byte IndexInnerRace { get; set; }
        public byte IndexOuterRace { get; set; }
        public byte IndexRollerRace { get; set; }
        public byte IndexCageRace { get; set; }
        public byte BatteryPercentage { get; set; }
        public bool BrownoutDetected { get; set; }
        public byte VibrationOverRange { get; set; }
    }

    public class EdwinSelfTestData
    {
        public ushort Index { get; set; }
        public uint Timestamp { get; set; }
        public uint NumberOfVibraionsFailedReadings { get; set; }
        public uint NumberOfVibrationsSuccessfulReadings { get; set; }
        public uint NumberOfVibrationsTimeoutReadings { get; set; }
        public uint NumberOfBrownoutResets { get; set; }
        public uint NumberOfTemperatureSuccessfulReadings { get; set; }
        public uint NumberOfTemperatureFailedReadings { get; set; }
        public uint NumberOfTemperatureTimeoutReadings { get; set; }
        public uint NumberOfActivations { get; set; }
        public uint NumberOfFirmwareSuccessfulUpdates { get; set; }
        public uint NumberOfFirmwareStartedUpdates { get; set; }
        public uint NumberOfBroadcastedAdvertisingPackets { get; set; }
        public uint NumberOfReadBytes { get; set; }
        public uint NumberOfWrittenBytes { get; set; }
        public uint NumberOfReadHistorical { get; set; }
        public uint NumberOfReadTimeseries { get; set; }
        public uint MaxTemperature { get; set; }
        public uint MaxTemperatureTimestamp { get; set; }
        public uint TempRangeLess50 { get; set; }
        public uint TempRange50_65 { get; set; }
        public uint TempRangeOver65 { get; set; }
        public uint NumConnections { get; set; }
        public string PreviousBootedFWVersion { get; set; }
        public uint LastMeasurementIndex { get; set; }
        public byte LastResetReason { get; set; }
        public byte BrownoutOccured { get; set; }
        public uint FirstRegistrationTimestamp { get; set; }
        public double RemainingEnergy { get; set; }
        public double InitialEnergy { get; set; }
    }

    /// <summary>
    /// AdInterval and Spare1 to Spare4 are encoded only for firmware 3.1.6 or newer. Older firmware
    /// receives Flags right after SampleRate.
    /// </summary>
    public class EdwinSettings
    {
        public uint Speed { get; set; }
        public uint NoOfRollers { get; set; }
        public float RollerDiameter { get; set; }
        public float CupAngle { get; set; }
        public float PitchDiameter { get; set; }
        public uint FFTSettings { get; set; }
        public ushort Range { get; set; }
        public ushort MeasFreq { get; set; }
        public ushort SampleRate { get; set; }
        public ushort AdInterval { get; set; }
        public ushort Spare1 { get; set; }
        public ushort Spare2 { get; set; }
        public ushort Spare3 { get; set; }
        public ushort Spare4 { get; set; }
        public ushort Flags { get; set; }
    }

    /// <summary>
    /// This is decoded from the authentication characteristic. A reset counts as confirmed only
    /// when PassKey equals the requested new key.
    /// </summary>
    internal class EdwinSecurityData
    {
        public ushort PassKey { get; set; }
        public byte[] AesKey { get; set; }
    }

    /// <summary>
    /// OldPassKey is used to authenticate first. NewPassKey is then written and must be read back
    /// unchanged for the change to succeed.
    /// </summary>
    public class EdwinChangePassKey
    {
        public ushort OldPassKey { get; set; }
        public ushort NewPassKey { get; set; }
    }

    public class EdwinFirmware
    {
        public byte[] FileContent { get; set; }
    }

    public class EdwinTrendRequest
    {
        public string FirmwareVersion { get; set; }
        public uint LastMeasurementId { get; set; }
        public long LastMeasurementTimestamp { get; set; }
        public bool ReadOnlyLastMeasurement { get; set; }
    }

    public class EdwinMeasurementRequest : EdwinTrendRequest
    {
        public bool IsSelfTestRequired { get; set; }
        public bool MeasurementOnDemand { get; set; }
    }

    public class EdwinMeasurementResponse
    {
        public string FirmwareVersion { get; set; }
        public EdwinSelfTestData SelfTest { get; set; }
        public List<EdwinTrend> TrendList { get; set; }
    }

    public class EdwinTrendCurrentRequest
    {
        public string FirmwareVersion { get; set; }
        public string DecryptionKey { get; set; }
    }
}
