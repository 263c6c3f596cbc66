using System;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
    /// <summary>
    /// Carries only the error type; no device status code.
    /// </summary>
    public class SALTError : CommandErrorBase
    {
        public SALTError(SALTErrorType type)
        {
            Type = type;
        }

        public SALTErrorType Type { get; }

        public override string ToString() => $"SALTError: {Type}";
    }

    public class SALTLubricationSchedule
    {
        /// <summary>
        /// A byte, so TimeValue is limited to 0–255.
        /// </summary>
        public byte TimeValue { get; set; }
        public SALTLubricationRecurrence LubricationRecurrence { get; set; }
    }

    public class SALTNameplate
    {
        public SALTCartridgeSize CartridgeSize { get; set; }
        public SALTLubricationSchedule LubricationSchedule { get; set; }
    }

    public class SALTCartridgeInfo
    {
        public SALTCartridgeSize CartridgeSize { get; set; }
        public SALTLubricationSchedule LubricationSchedule { get; set; }
        /// <summary>
        /// Not nullable here, unlike in SALTSelfTest, so a value must always be supplied.
        /// </summary>
        public DateTime LastExchange { get; set; }
    }

    public class SALTTrend
    {
        /// <summary>
        /// The field widths bound the values: TxPowerLevel -128 to 127, FillLevel 0 to 65535,
        /// RunTime and DeviceStatus 0 to 255, Timestamp unsigned.
        /// </summary>
        public sbyte TxPowerLevel { get; set; }
        public ushort FillLevel { get; set; }
        public byte RunTime { get; set; }
        public byte DeviceStatus { get; set; }
        public uint Timestamp { get; set; }
    }

    public class SALTSelfTest
    {
        public SALTLubricationSchedule LubricationSchedule { get; set; }
        /// <summary>
        /// Signed bytes, so the temperatures and RSSI range from -128 to 127.
        /// </summary>
        public sbyte MinTemperature { get; set; }
        public sbyte MaxTemperature { get; set; }
        public string SWVersion { get; set; }
        public ushort BatteryLevel { get; set; }
        /// <summary>
        /// Nullable: either exchange date may be absent.
        /// </summary>
        public DateTime? LastExchange { get; set; }
        public DateTime? NextExchange { get; set; }
        public sbyte RSSI { get; set; }
        public float OverallDispenseValue { get; set; }
        public float DispenseValue { get; set; }
        public ushort PurgeCount { get; set; }
    }

    public class SALTMeasurementsRequest
    {
        public bool IsSelfTestRequired { get; set; }
    }

    public class SALTMeasurementsResponse
    {
        public string FirmwareVersion { get; set; }
        public SALTTrend Trend { get; set; }
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal
{
    /// <summary>
    /// Request that names only the variable to read.
    /// </summary>
    internal class SALTReadVariableRequest
    {
        public SALTReadVariableRequest(SALTVariableType variableType)
        {
            VariableType = variableType;
        }

        public SALTVariableType VariableType { get; }
    }

    internal class SALTWriteVariableRequest
    {
        /// <summary>
        /// VariableLength is stored as given. Nothing here checks it against VariableValue, so
        /// callers must keep the two consistent; a byte also caps it at 255.
        /// </summary>
        public SALTWriteVariableRequest(SALTVariableType variableType, byte variableLength, string variableValue)
        {
            VariableType = variableType;
            VariableLength = variableLength;
            VariableValue = variableValue;
        }

        public SALTVariableType VariableType { get; }
        public byte VariableLength { get; }
        public string VariableValue { get; }
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Calculator
{
    using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator;

    /// <summary>
    /// Plain data for the calculator. The uint fields cannot be negative.
    /// </summary>
    public class SALTBearing
    {
        public BearingType BearingType { get; set; }
        public uint BearingPartNumber { get; set; }
        public uint BearingNominalSpeed { get; set; }
        public float BearingOuterDiameter { get; set; }
        public float BearingInnerDiameter { get; set; }
        public float BearingWidth { get; set; }
        public ShaftOrientation BearingShaftOrientation { get; set; }
    }

    public class SALTGrease
    {
        public GreaseType GreaseType { get; set; }
        public uint GreaseServiceLife { get; set; }
        public uint AdjustedGreaseServiceLife { get; set; }
        public ReductionFactorTypes ReductionFactorDustMoisture { get; set; }
        public ReductionFactorTypes ReductionFactorShockLoadVibration { get; set; }
        public ReductionFactorPercentage ReductionFactorHighLoad { get; set; }
        public ReductionFactorTemperature ReductionFactorTemperature { get; set; }
    }

    /// <summary>
    /// All counts and durations are uint, so none can be negative.
    /// </summary>
    public class SALTGreaseSchedule
    {
        public uint AutomaticIntervalBetweenLubricationsDays { get; set; }
        public uint GreaseAmountPerSingleLubricationHCML { get; set; }
        public uint LubricationTimeSeconds { get; set; }
        public uint ManufacturerSpecifiedGreaseAmount { get; set; }
        public uint ManufacturerSpecifiedGreasingTimeWindowInHours { get; set; }
        public OperatingTimePerDay OperatingTimeOfBearingInHoursPerDay { get; set; }
        public uint ScheduledDaysOfOperation { get; set; }
        public WorkingDaysPerWeek WorkingDaysTable { get; set; }
    }
}
